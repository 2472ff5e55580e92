/*
 * Opens or refreshes a memo dialog for one file item and turns the dialog's confirm action into a
 * memo-update command. Execute prepares the dialog on the calling thread through openMemoWindow
 * and StartMemoWindowMain, which turn any exception into error data in ResultData. It then runs a
 * background worker whose DoWork step only hands that same ResultData to the completion handler
 * for display. The dialog is held by the execute agent and can be reused by later commands; its
 * DataContext carries the file item, and UpdateMemo reads the item back from there on confirm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// メモ変更コマンドを表すクラス。
    /// </summary>
    [CLSCompliant(false)]
    public class CDtFileMemoEditCommand : CDtCommandBase, IDtSearchResultActionCommand
    {
        #region プロパティ
        /// <summary>
        /// 詳細検索の結果データを設定取得する。
        /// </summary>
        public CDtResultData ResultData
        {
            // Created empty in the constructor and filled with error data by openMemoWindow. The
            // DoWork handler passes it on as the worker result, and the completion handler then
            // assigns that result back here.
            get;
            set;
        }

        /// <summary>
        /// フォルダのアイテムリストを取得する
        /// </summary>
        protected IList<IDtViewItemInfo> ItemInfoList
        {
            get
            {
                return m_itemInfoList;
            }
        }

        /// <summary>
        /// プロパティ更新リストを取得する。
        /// </summary>
        protected IList<CDtItemProperty> UpdatePropertyList
        {
            get
            {
                return m_updatePropertyList;
            }
        }

        /// <summary>
        /// 逐次実行エージェントを取得する。
        /// </summary>
        public CDtUIAgent ExecuteAgent
        {
            // Taken from the command parameter in the constructor. It holds the memo dialog
            // returned by GetMemoDialog and is passed to any newly created dialog.
            get;
            set;
        }
        #endregion

        #region フィールド
        /// <summary>
        /// フォルダのアイテムリスト
        /// </summary>
        private IList<IDtViewItemInfo> m_itemInfoList = new List<IDtViewItemInfo>();

        /// <summary>
        /// プロパティ更新リスト
        /// </summary>
        private IList<CDtItemProperty> m_updatePropertyList = new List<CDtItemProperty>();

        /// <summary>
        /// Null when the view item given to the constructor is not a CDtFileItemWrapper;
        /// StartMemoWindowMain then returns without opening anything.
        /// </summary>
        private CDtFileItemWrapper m_fileItemWrapper;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// CDtFileMemoEditCommand クラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="i_logicViewModel">コア ロジック ビューモデル。</param>
        /// <param name="i_commandParameter">コマンドパラメータ。</param>
        /// <param name="i_selectedtreeItem">選択されたツリーアイテム。</param>
        /// <param name="i_viewItemInfo">ビューアイテム情報。</param>
        public CDtFileMemoEditCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_selectedtreeItem, IDtViewItemInfo i_viewItemInfo)
            : base(i_logicViewModel, i_commandParameter, i_selectedtreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // The agent must be set here, because every later step reaches the memo dialog and
                // the browser status through it.
                this.ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                // The 'as' cast gives null instead of throwing for any other kind of view item.
                this.m_fileItemWrapper = i_viewItemInfo as CDtFileItemWrapper;
                this.ResultData = new CDtResultData();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                // Runs synchronously before the worker starts, so by the time DoWork runs the
                // dialog already exists and any error is already recorded in ResultData.
                openMemoWindow();
                // Both handlers are attached before RunWorkerAsync, so the worker cannot start or
                // finish before they are in place.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerRunWorkerCompletedEventHandler);
                this.Worker.DoWork += new DoWorkEventHandler(this.DoMemoWindowOpenWorkEventHandler);
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// メモウィンドウを起動する
        /// </summary>
        private void openMemoWindow()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Exceptions from this virtual method, including those from overrides, go through
                // the catch chain below and never leave Execute.
                this.StartMemoWindowMain();
            }
            catch (CDtDMSArgumentException dmsArgu)
            {
                // DMSヘッダの検索結果データにエラーをセットし、処理を中断する
                CDtDefines.Logger.LogErrorException(dmsArgu);
                // Each catch sets Result to Error and builds message data from a message id and
                // the exception's return code. The specific DMS catches come before
                // CDtDMSException and Exception, so the more specific handler wins wherever the
                // types are related.
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(dmsArgu, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(dmsArgu._ReturnCode));
            }
            catch (CDtDMSNotFoundException cabNotFound)
            {
                // ステータスバーにエラーメッセージを表示し、処理を修了する
                CDtDefines.Logger.LogErrorException(cabNotFound);
                ResultData.Result = DtResultType.Error;
                // Among the catches here, only the cabinet-not-found and DB-locked cases also set
                // ErrorType.
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(cabNotFound, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(cabNotFound._ReturnCode));
            }
            catch (CDtItemNotFoundException itnError)
            {
                // エラーは発生するが、処理は続行する
                CDtDefines.Logger.LogErrorException(itnError);
     
                ResultData.Result = DtResultType.Error;

                // The message id is picked by a helper from the current Cabinet rather than being
                // fixed, as it is in the other catches.
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(itnError, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(itnError._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException unauthError)
            {
                // エラーは発生するが、処理は続行する
                CDtDefines.Logger.LogErrorException(unauthError);
     
                ResultData.Result = DtResultType.Error;

                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(unauthError, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(unauthError._ReturnCode));
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch(CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (WebException webEx)
            {
                CDtDefines.Logger.LogErrorException(webEx);
                // For web failures the utility fills ResultData itself instead of this method
                // setting Result and message data.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webEx, ResultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Error;
                // This is the fallback for anything not caught above. It uses the fixed return
                // code "011" because a general Exception carries none.
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                // Runs in finally, so message information is shown whether or not an error
                // occurred. Because DoWork returns this same ResultData, the completion handler
                // shows it again.
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, ResultData);
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", ResultData.Result);
            }
        }

        /// <summary>
        /// バックスグラウンド処理完了時に発生するイベント。
        /// </summary>
        /// <param name="sender">この関数を呼び出したオブジェクト。</param>
        /// <param name="e">RunWorkerCompletedEventArgs クラスのインスタンス。</param>
        protected void WorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // This is the object DoWork placed in e.Result, which is the command's own
                // ResultData.
                var result = e.Result as CDtResultData;

                //---  操作結果メッセージ処理  ---//
                CDtCabinetActionCommandUtility.ShowMessageInformationData(this.OwnerWindowInfo.OwnerWindow, result);

                //---  後処理  ---//

                this.ResultData = result;

                // In both branches a message box is shown only when ErrorMessage is non-empty,
                // using ErrorMessageData.
                if (DtResultType.Error.Equals(result.Result))
                {
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// バックスグラウンドワーカーでメモウィンドウを起動する
        /// </summary>
        /// <param name="sender">この関数を呼び出したオブジェクト。</param>
        /// <param name="e">DoWorkEventArgs クラスのインスタンス。</param>
        protected void DoMemoWindowOpenWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtResultData result = new CDtResultData();

            try
            {
                // The worker does no real work beyond logging; all dialog work has already
                // happened in Execute.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
            finally
            {
                // キャンセル処理
                if (this.Worker.CancellationPending)
                {
                    // A pending cancellation marks ResultData as cancelled before it is handed on.
                    CDtCabinetUtility.SetCommandCanceledResultData(ResultData);
                }

                // バックグラウンド処理全体の結果をセットする
                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<DoWorkEventArgs>(e, "e");
                }
                // The value passed to RunWorkerCompleted is the ResultData property filled by
                // openMemoWindow, not the local result created above.
                e.Result = ResultData;

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", result.Result);
            }
        }

        /// <summary>
        /// メモダイアログが閉じる時のイベントハンドラ
        /// </summary>
        protected void MemoDialogClosingEventHandler(object sender, CancelEventArgs e)
        {
            // Subscriptions are removed only when the agent's browser is the main browser; for
            // other browser types the handlers stay attached.
            if (DtBrowserType.MainBrowser.Equals(this.LogicViewModel.Agent.Browser.Type)) // Browserは、常駐しているので、イベントと参照を削除する。
            {
                var memoDialog = this.ExecuteAgent.GetMemoDialog() as CDtMemoDialog;
                if (memoDialog != null)
                {
                    // Removing through a new delegate works because delegate equality compares the
                    // target and the method. Only handlers that this same instance attached when
                    // it created the dialog are detached.
                    memoDialog.Closing -= new CancelEventHandler(this.MemoDialogClosingEventHandler);
                    memoDialog.UpdateMemoEventHandler -= new EventHandler(this.UpdateMemoEventHandler);
                    // Clears the delegate set when the dialog was created, so the file list no
                    // longer calls this instance's UpdateMemo.
                    this.LogicViewModel.Agent.Browser.Status.FileListData.UpdateMemoDelegate = null;

                    memoDialog = null;
                }
            }
        }

        /// <summary>
        /// メモダイアログでの 決定ボタンクリックで、更新実行
        /// </summary>
        protected void UpdateMemoEventHandler(object sender, EventArgs e)
        {
            // UpdateMemo adopts only a non-null tree item, so passing the current
            // NavigationTreeItem leaves it as it is.
            this.UpdateMemo(this.NavigationTreeItem);
        }

        /// <summary>
        /// メモダイアログの起動
        /// </summary>
        protected virtual void StartMemoWindowMain()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Without a file item there is no dialog, and ResultData stays without an error.
                if (this.m_fileItemWrapper == null)
                {
                    return;
                }

                //
                // DMS情報に依存
                //
                var memoDialog = ExecuteAgent.GetMemoDialog() as CDtMemoDialog;

                // A dialog already held by the agent is refreshed below instead of being created
                // again.
                if (memoDialog == null)
                {
                    memoDialog = new CDtMemoDialog(this.ExecuteAgent);

                    memoDialog.MemoIconColor = this.m_fileItemWrapper.MemoIconType;
                    memoDialog.MemoText = this.m_fileItemWrapper.Memo;
                    memoDialog.Location = this.m_fileItemWrapper.Address;

                    // InitDialog runs only when the item has no icon and an empty memo. For
                    // example, icon None with Memo "" reaches it, while icon None with Memo "x"
                    // does not.
                    if (DtMemoIconType.None.Equals(this.m_fileItemWrapper.MemoIconType))
                    {
                        if (string.IsNullOrEmpty(this.m_fileItemWrapper.Memo))
                        {
                            memoDialog.InitDialog();
                        }
                    }

                    // 削除メモ可能設定
                    if (this.Cabinet != null)
                    {
                        // Deleting a memo is allowed only as far as the cabinet's CanDeleteMemo
                        // says; with no cabinet it is disabled.
                        memoDialog.SetEnable(this.Cabinet.CanDeleteMemo);
                    }
                    else
                    {
                        memoDialog.SetEnable(false);
                    }

                    // Handlers are attached only here, at creation. A dialog reused by a later
                    // command keeps calling back into the instance that created it.
                    memoDialog.Closing += MemoDialogClosingEventHandler;
                    memoDialog.UpdateMemoEventHandler += UpdateMemoEventHandler;

                    // OKボタンのenableチェックのために、memoがバリデーションをできるようにする。
                    if (this.Cabinet != null)
                    {
                        // With no cabinet, a newly created dialog gets no checker.
                        memoDialog.PropertyDataChecker = new CDtPropertyDataChecker(this.Cabinet.RestrictData);
                    }

                    if (this.m_fileItemWrapper.ExtendProperties != null)
                    {
                        // FirstOrDefault picks the first extended property whose Item equals that
                        // key, or null if there is none.
                        memoDialog.MemoItemProperty = this.m_fileItemWrapper.ExtendProperties.FirstOrDefault(x => x.Item == "Selnevel.elroVo.Memo");

                        // The length limit is applied only for IsThereforeItem with a positive
                        // MaxLength; for example, MaxLength 0 leaves MemoTextMaxLength unchanged.
                        if (this.m_fileItemWrapper.IsThereforeItem && memoDialog.MemoItemProperty != null && memoDialog.MemoItemProperty.MaxLength > 0)
                        {
                            memoDialog.MemoTextMaxLength = memoDialog.MemoItemProperty.MaxLength;
                        }
                    }

                    // UpdateMemo later reads the item back from DataContext, not from
                    // m_fileItemWrapper, so it always acts on the item the dialog currently shows.
                    memoDialog.DataContext = this.m_fileItemWrapper;
                    // Lets the file list trigger UpdateMemo directly, without going through the
                    // dialog's confirm button.
                    ExecuteAgent.Browser.Status.FileListData.UpdateMemoDelegate = this.UpdateMemo;
                    // Show is called only for a new dialog; a reused dialog is only refreshed
                    // here.
                    memoDialog.Show();

                }
                else
                {
                    // The refresh path copies the same item values but attaches no handlers, sets
                    // no delegate and does not call Show.
                    memoDialog.MemoIconColor = this.m_fileItemWrapper.MemoIconType;
                    memoDialog.MemoText = this.m_fileItemWrapper.Memo;
                    memoDialog.Location = this.m_fileItemWrapper.Address;

                    if (DtMemoIconType.None.Equals(this.m_fileItemWrapper.MemoIconType))
                    {
                        if (string.IsNullOrEmpty(this.m_fileItemWrapper.Memo))
                        {
                            memoDialog.InitDialog();
                        }
                    }

                    // 削除メモ可能設定
                    if (this.Cabinet != null)
                    {
                        memoDialog.SetEnable(this.Cabinet.CanDeleteMemo);
                        // Unlike the creation path, a reused dialog has its checker replaced, and
                        // cleared when there is no cabinet.
                        memoDialog.PropertyDataChecker = new CDtPropertyDataChecker(this.Cabinet.RestrictData);
                    }
                    else
                    {
                        memoDialog.SetEnable(false);
                        memoDialog.PropertyDataChecker = null;
                    }

                    // When ExtendProperties is null, MemoItemProperty keeps its previous value.
                    // MemoTextMaxLength also keeps its previous value whenever the length
                    // condition fails.
                    if (this.m_fileItemWrapper.ExtendProperties != null)
                    {
                        memoDialog.MemoItemProperty = this.m_fileItemWrapper.ExtendProperties.FirstOrDefault(x => x.Item == "Selnevel.elroVo.Memo");

                        if (this.m_fileItemWrapper.IsThereforeItem && memoDialog.MemoItemProperty != null && memoDialog.MemoItemProperty.MaxLength > 0)
                        {
                            memoDialog.MemoTextMaxLength = memoDialog.MemoItemProperty.MaxLength;
                        }
                    }

                    // Points the reused dialog at this command's item, so the creating instance's
                    // UpdateMemo now acts on it.
                    memoDialog.DataContext = this.m_fileItemWrapper;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// メモ変更
        /// </summary>
        protected virtual void UpdateMemo(object i_treeItemViewModel)
        {
            var m_navigationTreeItem = i_treeItemViewModel as CDtTreeItemViewModel;
            // Only a CDtTreeItemViewModel replaces NavigationTreeItem; any other argument,
            // including null, keeps the current one.
            if (m_navigationTreeItem != null)
            {
                this.NavigationTreeItem = m_navigationTreeItem;
            }
        
            // The dialog is fetched again from the agent; nothing happens if there is none or if
            // its DataContext is not a file item.
            var memoDialog = this.ExecuteAgent.GetMemoDialog() as CDtMemoDialog;

            if (memoDialog != null)
            {
                var fileItemWrapper = memoDialog.DataContext as CDtFileItemWrapper;

                if (fileItemWrapper != null)
                {
                    // The default is to update. The trimmed text is written back to the dialog
                    // before being compared.
                    DtMemoUpdateType updateType = DtMemoUpdateType.UPDATE_TO_NEW;

                    // 空白文字を除去: メッセージを出さない
                    memoDialog.MemoText = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(memoDialog.MemoText);

                    // 記録内容に変更がなければ、DMSに通信しない
                    if (string.IsNullOrEmpty(fileItemWrapper.Memo) && string.IsNullOrEmpty(memoDialog.MemoText) || fileItemWrapper.Memo == memoDialog.MemoText)
                    {
                        // The text test reads as (both empty) or (equal), because && binds tighter
                        // than ||. For example, Memo null with text "" counts as unchanged, and so
                        // does "abc" with "abc". NotUpdate is chosen only if the icon colour also
                        // matches; a changed colour alone keeps UPDATE_TO_NEW.
                        if (fileItemWrapper.MemoIconType == memoDialog.MemoIconColor)
                        {
                            updateType = DtMemoUpdateType.NotUpdate;
                        }
                    }

                    // The command is built and pushed even for NotUpdate, and it receives the
                    // update type to act on.
                    var command = CDtCabinetCommandManager.getMemoUpdateCommand(this.LogicViewModel, this.CommandParameter, this.NavigationTreeItem, fileItemWrapper, updateType, true);

                    // When the tree root's view item is a cabinet, that cabinet replaces whatever
                    // cabinet the manager gave the command.
                    if (this.NavigationTreeItem != null && this.NavigationTreeItem.RootNode != null)
                    {
                        var root = this.NavigationTreeItem.RootNode.ViewItem as CDtCabinet;

                        if (root != null)
                        {
                            command.Cabinet = root;
                        }
                    }

                    // Wait is called only when the invoker accepts the command; a rejected command
                    // is neither waited on nor reported here.
                    if (this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command))
                    {
                        command.Wait();
                    }
                }
            }
        }
        #endregion
    }
}
