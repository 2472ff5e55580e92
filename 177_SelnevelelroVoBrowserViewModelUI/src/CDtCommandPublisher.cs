/*
 * Turns command requests from the UI into command parameters for one browser type and hands them
 * to the logic view model. CanExecute and both Execute overloads build a parameter through
 * createCommandParameter. That method tries a fixed chain of per-category builders and falls back
 * to a generic one. Each builder wraps the arguments in a typed parameter and fills TargetItems
 * from the shared status object (navigation selection, file list selection, preview item) or from
 * the arguments. Before a public Execute, checkBrowserStatus finishes any pending rename, property
 * edit or memo edit through ExecuteRename, ExecutePropertyUpdate and ExecuteMemoUpdate, whose own
 * commands skip that check. postProcess releases the rename-start state saved in m_renameStartArgs
 * after every execution attempt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// コマンドを発行するクラス
    /// </summary>
    public class CDtCommandPublisher
    {
        //==========================================================================
        // メンバ変数（禁則：インスタンス変数はm_から始める）
        //==========================================================================
        /// <summary>
        /// ブラウザタイプ
        /// </summary>
        private DtBrowserType m_browserType;
        /// <summary>
        /// 共通ステータス
        /// </summary>
        private CDtCommonStatusViewModel m_status;
        /// <summary>
        /// ブラウザステータスチェッカー
        /// </summary>
        private CDtBrowserStatusChecker m_statusChecker;
        /// <summary>
        /// ロジックビューモデル
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;
        /// <summary>
        /// メモ編集中フラグ
        /// </summary>
        private volatile bool m_isMemoEditing;
        /// <summary>
        /// リネーム追加情報
        /// </summary>
        private CDtRenameArgs m_renameStartArgs;
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_browserType">[in]ブラウザタイプ</param>
        /// <param name="i_status">[in]共通ステータス</param>
        /// <param name="i_logicViewModel">[in]ロジックビューモデル</param>
        public CDtCommandPublisher(DtBrowserType i_browserType, CDtCommonStatusViewModel i_status,
            CDtLogicViewModel i_logicViewModel)
        {
            // The browser type is copied into every parameter built here and chooses which agent
            // GetTargetAgent returns, so one publisher only ever drives one browser.
            m_browserType = i_browserType;
            m_status = i_status;
            m_logicViewModel = i_logicViewModel;
            // The checker is created over the same status instance that the builders read, so its
            // verdicts and the target selection always describe the same pane and edit state.
            m_statusChecker = new CDtBrowserStatusChecker(m_status);
        }

        /// <summary>
        /// コマンドを実行できるか
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>true:実行できる</returns>
        public bool CanExecute(DtCommandId i_commandId, params object[] i_args)
        {
            // A probe builds a full parameter, exactly as an execution does, but never goes
            // through checkBrowserStatus, so asking never closes a pending rename, property edit
            // or memo edit.
            try
            {
                // The agent is looked up again on each call rather than cached, so a browser that
                // closed since the last call is noticed here.
                CDtUIAgent agent = m_logicViewModel.GetTargetAgent(m_browserType);
                // A probe answers false when there is no agent, when the application is in
                // ClosingForProcessShutdown, or when the browser is disposed. executeCore checks
                // only the missing-agent and disposed cases.
                if (agent == null || agent.Browser.ApplicationStatus == DtApplicationStatus.ClosingForProcessShutdown || agent.Browser.Disposed)
                {
                    return false;
                }
                // Both isSync and isCanExecute are passed as true. isCanExecute changes how
                // RenameStart (createItemRenameCommandParameter) and OutputIconExecute
                // (setActiveTargetItems) choose their arguments and targets, so probing those
                // commands has no window side effects.
                return m_logicViewModel.CanExecute(createCommandParameter(i_commandId, true, true, i_args));
            }
            catch (ArgumentException e)
            {
                // Builders throw ArgumentException when the arguments do not fit the command. Such
                // a mismatch is logged and reported as "cannot execute". Other exception types are
                // not caught here and reach the caller.
                CDtDefines.Logger.LogError("CanExecuteFailed : {0}", i_commandId.ToString());
                CDtDefines.Logger.LogErrorException(e);
            }
            // Reached only after a caught ArgumentException.
            return false;
        }

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>true:実行成功</returns>
        public bool Execute(DtCommandId i_commandId, params object[] i_args)
        {
            // This overload runs asynchronously and as a public call, so pending edits are
            // resolved by checkBrowserStatus before the command is sent.
            return executeCore(i_commandId, false, false, i_args);
        }

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期実行か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>true:実行成功</returns>
        public bool Execute(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            // Same as the overload above, but the caller chooses between synchronous and
            // asynchronous dispatch.
            return executeCore(i_commandId, i_isSync, false, i_args);
        }

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期実行か</param>
        /// <param name="i_private">[in]private実行か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>true:実行成功</returns>
        private bool executeCore(DtCommandId i_commandId, bool i_isSync, bool i_private, params object[] i_args)
        {
            // i_private is true only for the commands sent by executeRenameCore,
            // ExecutePropertyUpdate and ExecuteMemoUpdate. Skipping the status check for them
            // keeps their RenameCancel, PropertyUpdateQueue and MemoUpdate from re-entering
            // checkBrowserStatus while it is closing an edit.
            try
            {
                // For a public call, a false result means a pending edit could not be closed, and
                // the command is dropped before anything is built or sent.
                if (!i_private && !checkBrowserStatus(i_commandId, i_args))
                {
                    return false;
                }
                // The agent check comes after the status check because closing an edit runs
                // commands of its own that may change the browser state.
                CDtUIAgent agent = m_logicViewModel.GetTargetAgent(m_browserType);
                if (agent == null || agent.Browser.Disposed)
                {
                    return false;
                }
                // Logged at level 1 just before dispatch, so the log holds only commands that
                // passed every check.
                CDtDefines.Logger.LogComment(1u, "Execute : {0}", i_commandId.ToString());
                // The parameter is built with isCanExecute false. The logic view model's Execute
                // returns nothing, so the true below means the command was handed over, not that
                // it succeeded.
                m_logicViewModel.Execute(createCommandParameter(i_commandId, i_isSync, false, i_args));
                return true;
            }
            catch (ArgumentException e)
            {
                // An ArgumentException from a builder or from the logic view model is logged with
                // the command id, and the caller gets false.
                CDtDefines.Logger.LogError("ExecuteFailed : {0}", i_commandId.ToString());
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                // postProcess runs on every exit path: the early returns, success, a caught
                // ArgumentException, and a propagating exception. This keeps the processing flag
                // set during a RenameStart from staying on.
                postProcess(i_commandId);
            }
            // Reached only when an ArgumentException was caught.
            return false;
        }

        /// <summary>
        /// リネームを開始できるか
        /// </summary>
        /// <param name="i_args">[in]引数</param>
        /// <returns>true:実行できる</returns>
        private bool checkCanRenameStart(params object[] i_args)
        {
            // Called only from checkBrowserStatus, when the checker reports RenameStart with
            // OwnerCancel. Without an agent, a browser window or an edit box there is no rename to
            // protect, so the incoming command is allowed.
            CDtUIAgent agent = m_logicViewModel.GetTargetAgent(m_browserType);
            if (agent == null)
            {
                return true;
            }
            IDtBrowserWindow window = agent.OwnerWindow as IDtBrowserWindow;
            if (window == null || window.EditBoxControl == null)
            {
                return true;
            }
            // These args are built only to read the processing flag of the window's current edit
            // box. Nothing is sent with them.
            var renameCancelArgs = new CDtRenameArgs(null, window.EditBoxControl);
            // A command whose single argument is a CDtRenameArgs is treated as part of the rename
            // itself and is let through without reading the flag.
            if (i_args.Length == 1 && i_args[0] is CDtRenameArgs)
            {
                //自分自身は無視する
                return true;
            }
            // The flag is set by createItemRenameCommandParameter while a RenameStart is being
            // dispatched, and by executeRenameCore. While it is set, any other command is
            // cancelled and logged as a warning.
            if (renameCancelArgs.GetIsRenameProcessing())
            {
                CDtDefines.Logger.LogWarning("RenameStart Cancel.(Processing)");
                return false;
            }
            return true;
        }

        /// <summary>
        /// リネームを実行する
        /// </summary>
        /// <returns>true:成功</returns>
        public bool ExecuteRename()
        {
            // Commits the edited name. ExecuteRename(true) discards it instead.
            return ExecuteRename(false);
        }

        /// <summary>
        /// リネームを実行する
        /// </summary>
        /// <param name="i_isCancel">[in]true:キャンセル</param>
        /// <returns>true:成功</returns>
        public bool ExecuteRename(bool i_isCancel)
        {
            // i_isCancel is passed on unchanged and ends up as the IsCancel of the RenameCancel
            // command.
            return executeRenameCore(i_isCancel);
        }

        /// <summary>
        /// リネームを実行する
        /// </summary>
        /// <param name="i_isCancel">[in]true:キャンセル</param>
        /// <returns>true:成功</returns>
        private bool executeRenameCore(bool i_isCancel)
        {
            // A true result means nothing blocks the caller. That is the result whenever there is
            // no agent, window or edit box.
            CDtUIAgent agent = m_logicViewModel.GetTargetAgent(m_browserType);
            if (agent == null)
            {
                return true;
            }
            IDtBrowserWindow window = agent.OwnerWindow as IDtBrowserWindow;
            if (window == null || window.EditBoxControl == null)
            {
                return true;
            }
            // The rename info is first read from the edit box's DataContext. If that is missing or
            // not renamable, the ViewItem of a tree item view model in the DataContext is tried.
            // If neither gives an IDtRenameInfo with CanRename, there is nothing to end.
            IDtRenameInfo renameInfo = window.EditBoxControl.DataContext as IDtRenameInfo;
            if (renameInfo == null || !renameInfo.CanRename)
            {
                CDtTreeItemViewModel treeVM = window.EditBoxControl.DataContext as CDtTreeItemViewModel;
                if (treeVM != null)
                {
                    renameInfo = treeVM.ViewItem as IDtRenameInfo;
                }
                if (renameInfo == null || !renameInfo.CanRename)
                {
                    return true;
                }
            }
            // If a rename is already marked as processing on this edit box, the caller gets false
            // and checkBrowserStatus aborts its command instead of ending the rename a second
            // time.
            var renameCancelArgs = new CDtRenameArgs(null, window.EditBoxControl);
            if (renameCancelArgs.GetIsRenameProcessing())
            {
                CDtDefines.Logger.LogWarning("Rename Cancel.(Processing)");
                return false;
            }
            // An item that is renamable but not in edit mode needs no ending, so the caller may go
            // on.
            if (!renameInfo.IsEditMode)
            {
                return true;
            }
            // The args carry the item, run synchronously and are marked as processing before
            // dispatch. The synchronous run lets the edit-mode check below see the result of this
            // very call. The processing flag makes checkCanRenameStart and a nested
            // executeRenameCore hold off while it runs.
            renameCancelArgs.TargetRenameItem = renameInfo;
            renameCancelArgs.IsSync = true;
            renameCancelArgs.IsCancel = i_isCancel;
            renameCancelArgs.SetIsRenameProcessing(true);
            // Sent as a private call so checkBrowserStatus is not entered again. executeCore's
            // result is ignored because success is judged by the item state below.
            executeCore(DtCommandId.RenameCancel, true, true, renameCancelArgs);
            // Success means edit mode ended during the synchronous command. If the item is still
            // being edited afterwards, the result is false and the command waiting in
            // checkBrowserStatus is dropped.
            return !renameInfo.IsEditMode;
        }

        /// <summary>
        /// プロパティ更新を実行する
        /// </summary>
        /// <param name="i_oldSeletedItems">[in]以前のリスト選択状態</param>
        /// <param name="i_newSeletedItems">[in]新しいリスト選択状態</param>
        /// <returns>true:実行成功</returns>
        public bool ExecutePropertyUpdate(IList<IDtViewItemInfo> i_oldSeletedItems, IList<IDtViewItemInfo> i_newSeletedItems)
        {
            // If either list is null, nothing is done and the result is true.
            bool isSucceeded = true;
            if (i_oldSeletedItems == null || i_newSeletedItems == null)
            {
                return isSucceeded;
            }
            // Old selection non-empty and new empty: the edit is ended (continue false). Both
            // non-empty: the edit continues only if every new item is a File. Old selection empty:
            // nothing is done. For example, old {a}, new {f1, f2} with both Files continues; new
            // {f1, folder} ends it.
            if (i_oldSeletedItems.Count > 0 && i_newSeletedItems.Count == 0)
            {
                isSucceeded = this.ExecutePropertyUpdate(false);
            }
            else if (i_oldSeletedItems.Count > 0 && i_newSeletedItems.Count > 0)
            {
                // プロパティ情報の更新中は、リスト選択が複数ファイル選択でも更新を継続 
                bool isContinueFlag = true;
                // The loop does not stop at the first non-File item. Any one of them clears the
                // flag, and an all-File selection leaves it true.
                foreach (IDtViewItemInfo newInfo in i_newSeletedItems)
                {
                    if (newInfo.ViewItemType != DtFileType.File)
                    {
                        isContinueFlag = false;
                    }
                }
                // The result of the boolean overload is the result of this overload.
                isSucceeded = this.ExecutePropertyUpdate(isContinueFlag);
            }
            return isSucceeded;
        }

        /// <summary>
        /// プロパティ更新を実行する
        /// </summary>
        /// <param name="i_isContinueEdit">[in]True:継続編集 False:終了編集</param>
        /// <returns>true:実行成功</returns>
        public bool ExecutePropertyUpdate(bool i_isContinueEdit)
        {
            // Without an active property edit there is nothing to save, and the result is true.
            if (m_status.IsEditProperty)
            {
                //データ更新
                CDtPropertyPaneViewModel.UpdateData(m_status);
                //プロパティ保存
                try
                {
                    // The update is tagged with the current edit id and sent synchronously as a
                    // private call, so the edit state read afterwards already reflects it.
                    var updateArgs = new CDtPropertyUpdateArgs(m_status.PropertyPaneData.EditId, i_isContinueEdit);
                    this.executeCore(DtCommandId.PropertyUpdateQueue, true, true, updateArgs);
                    // When the edit is ending, success means IsEditProperty was cleared by the
                    // synchronous update. When it is continuing, the result is true whether or not
                    // the edit is still open.
                    if (!i_isContinueEdit)
                    {
                        return !m_status.IsEditProperty;
                    }
                }
                finally
                {
                    // IsShownMessageWithCheck is reset after every attempt, on the ending path,
                    // the continuing path and an exception alike, so the next check starts with it
                    // cleared.
                    m_status.PropertyPaneData.IsShownMessageWithCheck = false;
                }  
            }

            // Reached when no property edit was active or when the edit continues.
            return true;
        }

        /// <summary>
        /// Memo更新を実行する
        /// </summary>
        /// <param name="i_oldSeletedItems">[in]古い選択アイテムリスト</param>
        /// <param name="i_newSeletedItems">[in]新しい選択アイテムリスト</param>
        /// <param name="i_isMouseOverMemo">[in]Memo領域かどうか</param>
        /// <param name="i_isMemoPin">[in]Memoピン留めしているかどうか</param>
        /// <param name="i_isChangeSelectedNode">[in]ノード変更したかどうか</param>
        /// <param name="i_beforeProcessingTreeVM">[in]前回処理したTreeアイテム</param>
        /// <returns>常時true</returns>
        public bool ExecuteMemoUpdate(IList<IDtViewItemInfo> i_oldSeletedItems, IList<IDtViewItemInfo> i_newSeletedItems, bool i_isMouseOverMemo, bool i_isMemoPin, bool i_isChangeSelectedNode, CDtTreeItemViewModel i_beforeProcessingTreeVM)
        {
            //メモ編集中でなければ何も行わない
            if (m_status.IsEditMemo == false)
            {
                // Every path returns true, so callers cannot use this overload to detect failure.
                return true;
            }

            //リストが選択されていなければ何もしない
            if (i_oldSeletedItems == null || i_oldSeletedItems.Count == 0)
            {
                // With nothing previously selected there is no memo to save.
                return true;
            }

            // 上書き確認の必要があるかどうか
            bool isIgnoreComfirm = false;
            
            //カーソルがメモ領域になく、かつメモがピン留めされていなければ確認を再表示
            if (((Mouse.LeftButton.Equals(MouseButtonState.Pressed) || Mouse.RightButton.Equals(MouseButtonState.Pressed)) && i_isMouseOverMemo) == false && i_isMemoPin == false)
            {
                // Confirmation is skipped unless a mouse button is pressed while the pointer is
                // over the memo area, or the memo is pinned. For example, a pinned memo keeps
                // confirmation on; an unpinned memo with a click elsewhere turns it off.
                isIgnoreComfirm = true;
            }

            // The new selection refines the choice. Any count other than one (zero included) skips
            // confirmation, and so does a single non-File item. For a single File, confirmation is
            // kept only if a MemoOpenForCheck probe for it would succeed.
            if(i_newSeletedItems != null)
            {
                // 複数選択の場合は確認メッセージを出さない
                if(i_newSeletedItems.Count!=1)
                {
                   isIgnoreComfirm = true;
                }
                else if (i_newSeletedItems.Count == 1)
                {
                  if (DtFileType.File.Equals(i_newSeletedItems[0].ViewItemType))
                  {
                    if(!isIgnoreComfirm)
                    {
                        var memoArgs = new CDtMemoArgs(i_newSeletedItems[0], DtMemoUpdateType.DrawData, isIgnoreComfirm);
                        // The probe's args skip the competition check, matching the
                        // MemoOpenForCheck sent further down.
                        memoArgs.IsNecessaryCompetitionCheck = false;
                        // CanExecute does not run checkBrowserStatus, so this probe cannot start
                        // another memo update.
                        isIgnoreComfirm = !CanExecute(DtCommandId.MemoOpenForCheck, memoArgs);
                    }
                  }
                  else
                  {
                      // ファイルタイプ以外の場合は確認メッセージを出さない
                      isIgnoreComfirm = true;
                  }
                }
            }
            //メモ更新処理中の場合は処理が終わるのを待つ
            while (m_isMemoEditing)
            {
                // Waits while another ExecuteMemoUpdate holds the flag, polling every 50 ms. UI
                // events are pumped on each pass, so the window stays responsive and the other
                // update can finish.
                System.Threading.Thread.Sleep(50);
                CDtBrowserUtility.DoEvents();
            }

            try
            {
                // The flag is set inside the try, so the finally clears it even if a delegate or
                // command throws.
                m_isMemoEditing = true;
                // When the selected node changed and a delegate is registered, the memo is saved
                // for the previously processed tree item through that delegate. Otherwise
                // IsEditMemo is checked again, because the wait above may have let another handler
                // end the edit.
                if (i_isChangeSelectedNode && m_status.FileListData.UpdateMemoDelegate != null)
                {
                    m_status.FileListData.UpdateMemoDelegate(i_beforeProcessingTreeVM);
                }
                else if (m_status.IsEditMemo)
                {
                    //メモを更新する
                    var param = new CDtMemoArgs(i_oldSeletedItems[0], DtMemoUpdateType.DrawData, isIgnoreComfirm);
                    // Goes through the public Execute: asynchronous and with checkBrowserStatus.
                    // The memo saved belongs to the first item of the old selection.
                    Execute(DtCommandId.MemoUpdate, param);
                }
                //新しい選択アイテムのメモを取得する
                if (i_newSeletedItems != null && i_newSeletedItems.Count == 1 && isIgnoreComfirm == false)
                {
                    // Only a single new item with confirmation still wanted gets its memo opened
                    // for checking. Multiple, empty or non-File selections were turned into
                    // isIgnoreComfirm true above.
                    var param = new CDtMemoArgs(i_newSeletedItems[0], DtMemoUpdateType.DrawData, isIgnoreComfirm);
                    param.IsNecessaryCompetitionCheck = false;
                    Execute(DtCommandId.MemoOpenForCheck, param);
                }
            }
            finally
            {
                // Releases the wait loop of any other caller.
                m_isMemoEditing = false;
            }
            // Every path returns true, including when no memo was saved.
            return true;
        }
        
        /// <summary>
        /// Memo更新を実行する
        /// </summary>
        /// <returns>false:終了失敗</returns>
        public bool ExecuteMemoUpdate()
        {
            // Saves only when a memo is being edited and exactly one file list item is selected.
            // Zero or several selected items leave nothing to save, and the result is true.
            if (m_status.IsEditMemo && m_status.SelectedFileListItems.Count == 1)
            {
                // メモを更新する
                var param = new CDtMemoArgs(m_status.SelectedFileListItems[0], DtMemoUpdateType.DrawData, true);
                // Sent synchronously as a private call with confirmation skipped, so the edit
                // state read on the next line already reflects the save.
                this.executeCore(DtCommandId.MemoUpdate, true, true, param);
                // Success means the memo edit ended. If editing is still on after the save,
                // checkBrowserStatus drops the command it was clearing the way for.
                return !m_status.IsEditMemo;
            }
            // No memo edit, or not exactly one selected item: nothing blocks the caller.
            return true;
        }
        
        /// <summary>
        /// CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_isCanExecute">[in]CanExecuteか</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>コマンドパラメータ</returns>
        private CDtCommandParameter createCommandParameter(DtCommandId i_commandId, bool i_isSync, bool i_isCanExecute, params object[] i_args)
        {
            // Builders are tried in a fixed order and the first non-null result wins, so an id
            // claimed by an earlier builder never reaches a later one. A builder can also throw
            // ArgumentException to reject arguments, which ends the chain. Only the item and
            // output builders receive i_isCanExecute.
            CDtCommandParameter parameter = null;
            if (parameter == null)
            {
                parameter = createMainCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createSearchCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createCommonDlgCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createAddressCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createNavigationCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createFileListCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createItemCommandParameter(i_commandId, i_isSync, i_isCanExecute, i_args);
            }
            if (parameter == null)
            {
                parameter = createPropertyCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createPreviewCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createPreviewEditCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createInputCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createOutputCommandParameter(i_commandId, i_isSync, i_isCanExecute, i_args);
            }
            // Reached for ids that no builder claimed, and for claimed ids whose builder returned
            // null because the arguments did not match.
            if (parameter == null)
            {
                // A lone object[] argument is unwrapped, so its elements become the payload
                // instead of a one-element array holding the array.
                if (i_args != null && i_args.Length == 1 && i_args[0] is object[])
                {
                    parameter = new CDtCommandParameter<object[]>(i_commandId, m_browserType, i_isSync, (object[])i_args[0]);
                    setCurrentTargetItems(parameter);
                }
                else if (i_args != null && i_args.Length != 0 && i_args[0] != null)
                {
                    // Otherwise a non-empty argument list with a non-null first element is passed
                    // on as is. No arguments, a null list or a null first element gives a
                    // parameter without payload. Every fallback shape takes its targets from the
                    // current pane.
                    parameter = new CDtCommandParameter<object[]>(i_commandId, m_browserType, i_isSync, i_args);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            return parameter;
        }

        /// <summary>
        /// Main用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Main用コマンドパラメータ</returns>
        private CDtCommandParameter createMainCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // Only MainClosing and StateChanged are handled here. A matching typed argument
            // becomes the payload. Any other argument shape gives an untyped parameter rather than
            // an error, and every other id returns null so the chain continues.
            if (i_commandId == DtCommandId.MainClosing)
            {
                if (i_args.Length == 1 && i_args[0] is System.ComponentModel.CancelEventArgs)
                {
                    System.ComponentModel.CancelEventArgs arg = i_args[0] as System.ComponentModel.CancelEventArgs;
                    parameter = new CDtCommandParameter<System.ComponentModel.CancelEventArgs>(i_commandId, m_browserType, i_isSync, arg);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.StateChanged)
            {
                // A StateChanged call without a CDtStateChangedArgs still reaches the logic, as an
                // untyped parameter with pane targets.
                if (i_args.Length == 1 && i_args[0] is CDtStateChangedArgs)
                {
                    CDtStateChangedArgs arg = i_args[0] as CDtStateChangedArgs;
                    parameter = new CDtCommandParameter<CDtStateChangedArgs>(i_commandId, m_browserType, i_isSync, arg);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            // Null for every id other than the two handled above.
            return parameter;
        }

        /// <summary>
        /// Search用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Search用コマンドパラメータ</returns>
        private CDtCommandParameter createSearchCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // These two ids take a CancelEventArgs payload in the same way as MainClosing. Any
            // other argument shape gives an untyped parameter.
            if (i_commandId == DtCommandId.BeforeClose || i_commandId == DtCommandId.DtWI_0001_0003)
            {
                if (i_args.Length == 1 && i_args[0] is System.ComponentModel.CancelEventArgs)
                {
                    System.ComponentModel.CancelEventArgs arg = i_args[0] as System.ComponentModel.CancelEventArgs;
                    parameter = new CDtCommandParameter<System.ComponentModel.CancelEventArgs>(i_commandId, m_browserType, i_isSync, arg);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else
                switch (i_commandId)
                {
                    // These ids take a string payload whenever there is exactly one argument.
                    // Because of the as-cast, a non-string argument becomes a null payload rather
                    // than an error. Zero or several arguments give an untyped parameter.
                    case DtCommandId.OutCooperationWindowListClose:
                    case DtCommandId.OutCooperationWindowOpenFolder:
                    case DtCommandId.MainCaptionBeforeClose:
                    case DtCommandId.LoadSearchResultCommand:
                    case DtCommandId.DtFunc_Search:
                    case DtCommandId.SelectTargetLocation:
                        if (i_args.Length == 1)
                        {
                            parameter = new CDtCommandParameter<string>(i_commandId, m_browserType, i_isSync, i_args[0] as string);
                            setCurrentTargetItems(parameter);
                        }
                        else
                        {
                            parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                            setCurrentTargetItems(parameter);
                        }
                        break;
                    // These ids follow the same single-argument rule with a CDtSearchConditionData
                    // payload. An argument of another type becomes null.
                    case DtCommandId.SearchResultActivate:
                    case DtCommandId.SearchModeChangeQueued:
                    case DtCommandId.SearchModeChange:
                    case DtCommandId.SearchCancel:
                    case DtCommandId.MergeInputFilePath:
                    case DtCommandId.HideSearchWindow:
                    case DtCommandId.Search:
                    case DtCommandId.DtWI_0001_0023:
                    case DtCommandId.DtWI_0001_0024:
                    case DtCommandId.DtWI_0001_0033:
                    case DtCommandId.DtWI_0001_0034:
                    case DtCommandId.DtWI_0001_0037:
                        if (i_args.Length == 1)
                        {
                            parameter = new CDtCommandParameter<CDtSearchConditionData>(i_commandId, m_browserType, i_isSync, i_args[0] as CDtSearchConditionData);
                            setCurrentTargetItems(parameter);
                        }
                        else
                        {
                            parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                            setCurrentTargetItems(parameter);
                        }
                        break;
                    // These ids follow the same single-argument rule with a WPF Binding payload.
                    case DtCommandId.SearchChangeItemeQueued:
                    case DtCommandId.DtWI_0001_0035:
                        if (i_args.Length == 1)
                        {
                            parameter = new CDtCommandParameter<Binding>(i_commandId, m_browserType, i_isSync, i_args[0] as Binding);
                            setCurrentTargetItems(parameter);
                        }
                        else
                        {
                            parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                            setCurrentTargetItems(parameter);
                        }
                        break;
                    // These ids take an int payload through a direct unboxing cast. A single
                    // argument that is not a boxed int throws InvalidCastException, which neither
                    // CanExecute nor executeCore catches.
                    case DtCommandId.HistorySelectionChanged:
                    case DtCommandId.SelectPropertyChange:
                        if (i_args.Length == 1)
                        {
                            parameter = new CDtCommandParameter<int>(i_commandId, m_browserType, i_isSync, (int)i_args[0]);
                            setCurrentTargetItems(parameter);
                        }
                        else
                        {
                            parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                            setCurrentTargetItems(parameter);
                        }
                        break;
                }
            // Ids not listed return null so the next builder is tried.
            return parameter;
        }

        /// <summary>
        /// CommonDlg用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>CommonDlg用コマンドパラメータ</returns>
        private CDtCommandParameter createCommonDlgCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // File-open and content-rendered ids take a CDtLibraryFileData payload when it is the
            // only argument. Otherwise they get an untyped parameter.
            if (i_commandId == DtCommandId.CommonDlgFileOpenQueued || i_commandId == DtCommandId.CommonDlgDBFileOpenQueued ||
                i_commandId == DtCommandId.FDLG_CONTENTRENDERED || i_commandId == DtCommandId.FileBrowserContentRendered)
            {
                if (i_args.Length == 1 && i_args[0] is CDtLibraryFileData)
                {
                    parameter = new CDtCommandParameter<CDtLibraryFileData>(i_commandId, m_browserType, i_isSync, i_args[0] as CDtLibraryFileData);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.CommonDlgCancel ||
                i_commandId == DtCommandId.CommonDlgSave ||
                i_commandId == DtCommandId.CommonDlgDBSave)
            {
                // For cancel and save, a single IDtViewItemInfo is turned into new dialog args
                // whose SelectedPaths holds that item's Address. The item also becomes the only
                // target, instead of the current pane selection.
                if (i_args.Length == 1 && i_args[0] is IDtViewItemInfo)
                {
                    IDtViewItemInfo item = i_args[0] as IDtViewItemInfo;
                    CDtCommonDialogArgs args = new CDtCommonDialogArgs();
                    args.SelectedPaths.Add(item.Address);
                    parameter = new CDtCommandParameter<CDtCommonDialogArgs>(i_commandId, m_browserType, i_isSync, args);
                    if (item != null)
                    {
                        parameter.TargetItems.Add(item);
                    }
                }
                else if (i_args.Length == 1 && i_args[0] is CDtCommonDialogArgs)
                {
                    // Ready-made dialog args are passed through with the current pane targets.
                    CDtCommonDialogArgs arg = i_args[0] as CDtCommonDialogArgs;
                    parameter = new CDtCommandParameter<CDtCommonDialogArgs>(i_commandId, m_browserType, i_isSync, arg);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.CommonDlgClosing || i_commandId == DtCommandId.CommonDlgDBClosing ||
                i_commandId == DtCommandId.FDLG_CLOSING || i_commandId == DtCommandId.FileBrowserClosing)
            {
                // The closing ids follow the CancelEventArgs pattern used by MainClosing.
                if (i_args.Length == 1 && i_args[0] is System.ComponentModel.CancelEventArgs)
                {
                    System.ComponentModel.CancelEventArgs arg = i_args[0] as System.ComponentModel.CancelEventArgs;
                    parameter = new CDtCommandParameter<System.ComponentModel.CancelEventArgs>(i_commandId, m_browserType, i_isSync, arg);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.CommonDialogNext || i_commandId == DtCommandId.CommonDialogPrevious)
            {
                // Next and Previous take the tree item view model as payload, with its ViewItem as
                // the only target. Any other argument shape gives an untyped parameter with pane
                // targets.
                CDtTreeItemViewModel vm = i_args[0] as CDtTreeItemViewModel;
                if (i_args.Length == 1 && vm != null)
                {
                    parameter = new CDtCommandParameter<CDtTreeItemViewModel>(i_commandId, m_browserType, i_isSync, vm);
                    parameter.TargetItems.Add(vm.ViewItem);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            // Null for ids outside the four dialog groups.
            return parameter;
        }

        /// <summary>
        /// Address用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Address用コマンドパラメータ</returns>
        private CDtCommandParameter createAddressCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // OpenFolder needs exactly one List<string> argument. Anything else throws
            // ArgumentException, which the public callers log, reporting false. No address command
            // adds target items.
            if (i_commandId == DtCommandId.OpenFolder)
            {
                if (i_args.Length == 1 && i_args[0] is List<string>)
                {
                    parameter = new CDtCommandParameter<List<string>>(i_commandId, m_browserType, i_isSync, i_args[0] as List<string>);
                }
                else
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                
            }
            else if (i_commandId == DtCommandId.AddressReload)
            {
                // A reload always uses the current address and ignores any arguments. None of
                // the address commands attach target items.
                parameter = new CDtCommandParameter<string>(i_commandId, m_browserType, i_isSync, m_status.CurrentAddress);
            }
            else if (i_commandId == DtCommandId.AddressMove || i_commandId == DtCommandId.AddressExpand)
            {
                // A single string argument is the address to use. Without one, the current address
                // is used. For example, Execute(AddressMove) with no arguments targets
                // m_status.CurrentAddress.
                if (i_args.Length == 1 && i_args[0] is string)
                {
                    parameter = new CDtCommandParameter<string>(i_commandId, m_browserType, i_isSync, i_args[0] as string);

                }
                else
                {
                    parameter = new CDtCommandParameter<string>(i_commandId, m_browserType, i_isSync, m_status.CurrentAddress);
                }
            }
            else if (i_commandId == DtCommandId.ToggleAddressHistoryDropdown)
            {
                // The dropdown toggle uses the given history view model, or falls back to the
                // status's CheckedAddressHistory.
                if (i_args.Length == 1 && i_args[0] is CDtAddressHistoryViewModel)
                {
                    parameter = new CDtCommandParameter<CDtAddressHistoryViewModel>(i_commandId, m_browserType, i_isSync, i_args[0] as CDtAddressHistoryViewModel);
                }
                else
                {
                    parameter = new CDtCommandParameter<CDtAddressHistoryViewModel>(i_commandId, m_browserType, i_isSync, m_status.CheckedAddressHistory);
                }
            }
            // Null for non-address ids.
            return parameter;
        }

        /// <summary>
        /// Item用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_isCanExecute">[in]CanExecuteか</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Item用コマンドパラメータ</returns>
        private CDtCommandParameter createItemCommandParameter(DtCommandId i_commandId, bool i_isSync, bool i_isCanExecute, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // Refresh and explorer-open always use the file list selection, whichever pane has
            // focus.
            if (i_commandId == DtCommandId.ItemOpenExplorerElementQueued || i_commandId == DtCommandId.ItemRefresh)
            {
                parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                setFileListTargetItems(parameter);
            }
            else if (i_commandId == DtCommandId.ItemPropertyDisplay)
            {
                // Property display goes through the Ex variant, so with the Property or Preview
                // pane current it still targets the file list selection.
                parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                setCurrentTargetItemsEx(parameter);
            }
            else if (i_commandId == DtCommandId.MemoOpenForCheck)
            {
                // Only the first argument is inspected. When it is memo args, its Item becomes the
                // only target. Otherwise the current pane selection is used.
                if (i_args != null && i_args[0] is CDtMemoArgs)
                {
                    CDtMemoArgs memoArg = i_args[0] as CDtMemoArgs;
                    parameter = new CDtCommandParameter<CDtMemoArgs>(i_commandId, m_browserType, i_isSync, memoArg);
                    parameter.TargetItems.Add(memoArg.Item);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.MemoUpdate)
            {
                if (i_args != null && i_args[0] is CDtMemoArgs)
                {
                    // Memo args supplied by ExecuteMemoUpdate arrive here, with the memo's item as
                    // the only target.
                    CDtMemoArgs memoArg = i_args[0] as CDtMemoArgs;
                    parameter = new CDtCommandParameter<CDtMemoArgs>(i_commandId, m_browserType, i_isSync, memoArg);
                    parameter.TargetItems.Add(memoArg.Item);
                }
                else
                {
                    // Without memo args, a DateSwitchingUpdate with confirmation skipped is built
                    // for the first selected file list item, or for a null item when nothing is
                    // selected.
                    CDtMemoArgs memoParam = new CDtMemoArgs((m_status.SelectedFileListItems!= null && m_status.SelectedFileListItems.Count>0) ? m_status.SelectedFileListItems[0] : null, DtMemoUpdateType.DateSwitchingUpdate, true);
                    parameter = new CDtCommandParameter<CDtMemoArgs>(i_commandId, m_browserType, i_isSync, memoParam);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.ActivateHere)
            {
                // ActivateHere targets the given tree item's ViewItem. Without one it targets the
                // current pane selection.
                if (i_args != null && i_args.Length == 1 && i_args[0] is CDtTreeItemViewModel)
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    parameter.TargetItems.Add(((CDtTreeItemViewModel)i_args[0]).ViewItem);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            // Ids not matched above go through the open, rename, drag and drop builders in that
            // order.
            if (parameter == null)
            {
                parameter = createItemOpenCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createItemRenameCommandParameter(i_commandId, i_isSync, i_isCanExecute, i_args);
            }
            if (parameter == null)
            {
                parameter = createItemDragCommandParameter(i_commandId, i_isSync, i_args);
            }
            if (parameter == null)
            {
                parameter = createItemDropCommandParameter(i_commandId, i_isSync, i_args);
            }
            // Null lets the chain in createCommandParameter continue with the
            // navigation-independent builders after this one.
            return parameter;
        }

        /// <summary>
        /// ItemRename用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_isCanExecute">[in]CanExecuteか</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>ItemRename用コマンドパラメータ</returns>
        private CDtCommandParameter createItemRenameCommandParameter(DtCommandId i_commandId, bool i_isSync, bool i_isCanExecute, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // A supplied CDtRenameArgs is used as is, with its TargetRenameItem cast to
            // IDtViewItemInfo added as the only target, even when that cast gives null. Only
            // RenameStart has a default. RenameCancel and Rename without such an argument return
            // null and continue down the chain.
            if (i_commandId == DtCommandId.RenameStart || i_commandId == DtCommandId.RenameCancel || i_commandId == DtCommandId.Rename)
            {
                if (i_args.Length == 1 && i_args[0] is CDtRenameArgs)
                {
                    CDtRenameArgs args = (CDtRenameArgs)i_args[0];
                    parameter = new CDtCommandParameter<CDtRenameArgs>(i_commandId, m_browserType, i_isSync, args);
                    parameter.TargetItems.Add(args.TargetRenameItem as IDtViewItemInfo);
                }
                else if (i_commandId == DtCommandId.RenameStart)
                {
                    CDtRenameArgs args = null;
                    // A probe builds args over this publisher and does not touch the window or the
                    // processing flag.
                    if (i_isCanExecute)
                    {
                        //CanExecute
                        args = new CDtRenameArgs(null, this);
                    }
                    else
                    {
                        //引数が渡されなかったら
                        IDtBrowserWindow window = m_logicViewModel.Agents[m_browserType].OwnerWindow as IDtBrowserWindow;
                        // For a real RenameStart, the window's edit box is prepared first and the
                        // args are built over it. The args are flagged as processing so
                        // checkCanRenameStart cancels other commands meanwhile, and they are kept
                        // in m_renameStartArgs for postProcess to release.
                        if (window != null)
                        {
                            window.SetCurrentEditBox(); //Ribbonでリネーム起動する対策
                            args = new CDtRenameArgs(null, window.EditBoxControl);
                            args.SetIsRenameProcessing(true); // 止められないように
                            m_renameStartArgs = args;
                        }
                        else
                        {
                            // Without a browser window, the args are built over this publisher and
                            // not remembered, so postProcess has nothing to clear.
                            args = new CDtRenameArgs(null, this);
                        }
                    }
                    // The args follow the dispatch mode of the call, so an asynchronous
                    // RenameStart carries IsSync false.
                    args.IsSync = i_isSync;
                    parameter = new CDtCommandParameter<CDtRenameArgs>(i_commandId, m_browserType, i_isSync, args);
                    // A tree item view model argument targets its ViewItem. Otherwise the current
                    // pane selection is used.
                    if (i_args.Length == 1 && i_args[0] is CDtTreeItemViewModel)
                    {
                        parameter.TargetItems.Add(((CDtTreeItemViewModel)i_args[0]).ViewItem);
                    }
                    else
                    {
                        setCurrentTargetItems(parameter);
                    }

                    // Only the first target is stored as TargetRenameItem, and only if it is an
                    // IDtRenameInfo. With no targets, TargetRenameItem stays unset.
                    if (parameter.TargetItems.Count > 0)
                    {         
                        args.TargetRenameItem = parameter.TargetItems[0] as IDtRenameInfo;
                    }
                }
            }
            // Null for ids other than the three rename commands.
            return parameter;
        }

        /// <summary>
        /// ItemOpen用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>ItemOpen用コマンドパラメータ</returns>
        private CDtCommandParameter createItemOpenCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // A second argument of type DtOpenTriggerType sets the trigger. When there are one or
            // two arguments and the first is a list whose first element is an IDtViewItemInfo,
            // every list element becomes a target. Every other shape uses the current pane
            // selection. For example, Execute(OpenLocalFile, items, trigger) opens exactly items.
            if (i_commandId == DtCommandId.OpenLocalFile)
            {
                var openArg = new CDtOpenArgs();
                if (i_args.Length == 2 && i_args[1] is DtOpenTriggerType)
                {
                    openArg.OpenTriggerType = (DtOpenTriggerType)i_args[1];
                }
                parameter = new CDtCommandParameter<CDtOpenArgs>(i_commandId, m_browserType, i_isSync, openArg);
                if (i_args.Length == 1 || i_args.Length==2)
                {
                    if (i_args[0] is System.Collections.IList)
                    {
                        System.Collections.IList list = i_args[0] as System.Collections.IList;
                        if (list != null && list.Count > 0 && list[0] is IDtViewItemInfo)
                        {
                           // The typed foreach casts every element, so a later element that is not
                           // an IDtViewItemInfo throws InvalidCastException.
                           foreach (IDtViewItemInfo item in list)
                           {
                               parameter.TargetItems.Add(item);
                           }
                        }
                        else
                        {
                            setCurrentTargetItems(parameter);   
                        }
                    }
                    else
                    {
                        setCurrentTargetItems(parameter);
                    }
                }
                else
                {
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.GoParent)
            {
                // GoParent is always dispatched synchronously, ignoring i_isSync. A first argument
                // of true takes targets from the current pane; anything else takes the file list
                // selection.
                parameter = new CDtCommandParameter(i_commandId, m_browserType, true);
                if (i_args.Length != 0 && i_args[0] is bool && (bool)i_args[0])
                {
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    setFileListTargetItems(parameter);
                }
            }
            // Null for ids other than OpenLocalFile and GoParent.
            return parameter;
        }

        /// <summary>
        /// ItemDrag用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>ItemDrag用コマンドパラメータ</returns>
        private CDtCommandParameter createItemDragCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // The four drag ids need a single CDtDragDropArgs. Its Source type sets DragPane and
            // the targets: navigation tree means the selected node, list means the selected list
            // item, file list means every selected file. Other argument shapes return null and
            // continue down the chain.
            if (i_commandId == DtCommandId.ItemDragStart || i_commandId == DtCommandId.ItemDragEnd ||
                i_commandId == DtCommandId.ItemDragFeedBack || i_commandId == DtCommandId.ItemDragContinue)
            {
                if (i_args.Length == 1 && i_args[0] is CDtDragDropArgs)
                {
                    CDtDragDropArgs args = (CDtDragDropArgs)i_args[0];
                    parameter = new CDtCommandParameter<CDtDragDropArgs>(i_commandId, m_browserType, i_isSync, args);
                    if (args.Source is CDtNavigationTreeViewModel)
                    {
                        // With no selected node, neither DragPane nor any target is set for a tree
                        // drag.
                        if (m_status.SelectedNavigationNode != null)
                        {
                            args.DragPane = DtPaneType.Navigation;
                            parameter.TargetItems.Add(m_status.SelectedNavigationNode.ViewItem);
                        }
                    }
                    else if (args.Source is CDtNavigationListViewModel)
                    {
                        args.DragPane = DtPaneType.Navigation;
                        parameter.TargetItems.Add(m_status.SelectedNavigationListItem);
                    }
                    else if (args.Source is CDtFileListViewModel)
                    {
                        args.DragPane = DtPaneType.FileList;
                        foreach (IDtViewItemInfo selectedItem in m_status.SelectedFileListItems)
                        {
                            parameter.TargetItems.Add(selectedItem);
                        }
                    }
                }
            }
            // A parameter is returned even when no Source type matched, in which case it has no
            // targets and DragPane is left unset.
            return parameter;
        }

        /// <summary>
        /// ItemDrop用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>ItemDrop用コマンドパラメータ</returns>
        private CDtCommandParameter createItemDropCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // For ItemDrop the Source is the drop target. A tree item means the Navigation pane
            // and its ViewItem. A search condition counts as Navigation. Any other view item means
            // FileList. The file list view model means the list's parent node, when there is one.
            if (i_commandId == DtCommandId.ItemDrop)
            {
                if (i_args.Length == 1 && i_args[0] is CDtDragDropArgs)
                {
                    CDtDragDropArgs args = (CDtDragDropArgs)i_args[0];
                    parameter = new CDtCommandParameter<CDtDragDropArgs>(i_commandId, m_browserType, i_isSync, args);
                    // The type tests run top down, so a Source matching several of them takes the
                    // first branch.
                    if (args.Source is CDtTreeItemViewModel)
                    {
                        args.DropPane = DtPaneType.Navigation;
                        parameter.TargetItems.Add(((CDtTreeItemViewModel)args.Source).ViewItem);
                    }
                    else if (args.Source is IDtViewItemInfo)
                    {
                        if (args.Source is CDtSearchConditionData)
                        {
                            args.DropPane = DtPaneType.Navigation;
                        }
                        else
                        {
                            args.DropPane = DtPaneType.FileList;
                        }
                        parameter.TargetItems.Add((IDtViewItemInfo)args.Source);
                    }
                    else if (args.Source is CDtFileListViewModel)
                    {
                        args.DropPane = DtPaneType.FileList;
                        if (m_status.FileListData.ParentNode != null)
                        {
                            parameter.TargetItems.Add(m_status.FileListData.ParentNode.ViewItem);
                        }
                    }
                }
            }
            else if (i_commandId == DtCommandId.ItemDropMove || i_commandId == DtCommandId.ItemDropCopy ||
                i_commandId == DtCommandId.ItemDropCancel
                )
            {
                // Move, copy and cancel use the same mapping, except that every IDtViewItemInfo
                // Source counts as FileList; search conditions are not told apart here.
                if (i_args.Length == 1 && i_args[0] is CDtDragDropArgs)
                {
                    CDtDragDropArgs args = (CDtDragDropArgs)i_args[0];
                    parameter = new CDtCommandParameter<CDtDragDropArgs>(i_commandId, m_browserType, i_isSync, args);
                    if (args.Source is CDtTreeItemViewModel)
                    {
                        args.DropPane = DtPaneType.Navigation;
                        parameter.TargetItems.Add(((CDtTreeItemViewModel)args.Source).ViewItem);
                    }
                    else if (args.Source is IDtViewItemInfo)
                    {
                        args.DropPane = DtPaneType.FileList;
                        parameter.TargetItems.Add((IDtViewItemInfo)args.Source);
                    }
                    else if (args.Source is CDtFileListViewModel)
                    {
                        args.DropPane = DtPaneType.FileList;
                        if (m_status.FileListData.ParentNode != null)
                        {
                            parameter.TargetItems.Add(m_status.FileListData.ParentNode.ViewItem);
                        }
                    }
                }
            }
            // Null for ids outside the two drop groups, and for drop ids without CDtDragDropArgs.
            return parameter;
        }

        /// <summary>
        /// Navigation用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Navigation用コマンドパラメータ</returns>
        private CDtCommandParameter createNavigationCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // SelectNavigationItem carries only the tree item as payload and adds no targets.
            // Without that argument it becomes an untyped parameter with pane targets.
            if (i_commandId == DtCommandId.SelectNavigationItem)
            {
                if (i_args.Length == 1 && i_args[0] is CDtTreeItemViewModel)
                {
                    CDtTreeItemViewModel vm = (CDtTreeItemViewModel)i_args[0];
                    parameter = new CDtCommandParameter<CDtTreeItemViewModel>(i_commandId, m_browserType, i_isSync, vm);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.Nav_Expand || i_commandId == DtCommandId.Nav_Collapse
                || i_commandId == DtCommandId.Nav_Checked || i_commandId == DtCommandId.Nav_UnChecked)
            {
                // Expand, collapse and check ids need a tree item argument. Without one, null is
                // returned and the chain continues, so such a call ends in the generic fallback.
                if (i_args.Length == 1 && i_args[0] is CDtTreeItemViewModel)
                {
                    CDtTreeItemViewModel vm = (CDtTreeItemViewModel)i_args[0];
                    parameter = new CDtCommandParameter<CDtTreeItemViewModel>(i_commandId, m_browserType, i_isSync, vm);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.Nav_AutoExpand)
            {
                // AutoExpand follows the same rule with CDtAutoExpandArgs.
                if (i_args.Length == 1 && i_args[0] is CDtAutoExpandArgs)
                {
                    CDtAutoExpandArgs arg = (CDtAutoExpandArgs)i_args[0];
                    parameter = new CDtCommandParameter<CDtAutoExpandArgs>(i_commandId, m_browserType, i_isSync, arg);
                    setCurrentTargetItems(parameter);
                }
            }
            // Null for non-navigation ids and for the unmatched argument shapes above.
            return parameter;
        }
        
        /// <summary>
        /// FileList用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>FileList用コマンドパラメータ</returns>
        private CDtCommandParameter createFileListCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // Selection ids take an optional string payload. They never receive target items,
            // because the selection work reads the list itself.
            if (DtCommandId.SelectAllItem.Equals(i_commandId) || DtCommandId.SelectAllUnselectedItem.Equals(i_commandId) || DtCommandId.SelectRangeItem.Equals(i_commandId) ||
                DtCommandId.UnselectAllItem.Equals(i_commandId) || DtCommandId.InvertAllSelectedItem.Equals(i_commandId))
            {
                if (i_args.Length == 1 && i_args[0] is string)
                {
                    parameter = new CDtCommandParameter<String>(i_commandId, m_browserType, i_isSync, i_args[0] as String);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                }
            }
            else if (i_commandId == DtCommandId.ToggleSelectItem || i_commandId == DtCommandId.AddThumbnailList || i_commandId == DtCommandId.RemoveThumbnailList)
            {
                // Targets come only from the argument. A RoutedEventArgs whose OriginalSource is a
                // ListViewItem contributes that item's Content. A direct IDtViewItemInfo is used
                // as is. Any other shape gives a parameter with no targets rather than an error.
                parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                if (i_args.Length == 1)
                {
                    //引数がListViewItemならListViewItemのContentから、IDtViewItemInfoならそれをそのまま使い、パラメータに設定する
                    if (i_args[0] is RoutedEventArgs)
                    {
                        ListViewItem item = ((RoutedEventArgs)i_args[0]).OriginalSource as ListViewItem;
                        if (item != null)
                        {
                            IDtViewItemInfo info = item.Content as IDtViewItemInfo;
                            if (info != null)
                            {
                                parameter.TargetItems.Add(info);
                            }
                        }
                    }
                    else if (i_args[0] is IDtViewItemInfo)
                    {
                        IDtViewItemInfo info = i_args[0] as IDtViewItemInfo;
                        parameter.TargetItems.Add(info);
                    }
                }
            }
            else if (i_commandId == DtCommandId.Focus)
            {
                // Focus adds only an explicitly passed item as target. Without one, the parameter
                // has no targets.
                parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                if (i_args.Length == 1 && i_args[0] is IDtViewItemInfo)
                {
                    IDtViewItemInfo info = i_args[0] as IDtViewItemInfo;
                    if (info != null)
                    {
                        parameter.TargetItems.Add(info);
                    }
                }
            }
            else if (i_commandId == DtCommandId.id103021 && i_args.Length == 1 && i_args[0] is string)
            {
                // 列見出しのソート: 引数は列の ID (ソートキー)
                parameter = new CDtCommandParameter<String>(i_commandId, m_browserType, i_isSync, i_args[0] as String);
            }
            // A column-sort id without a single string argument is not claimed here and goes on to
            // the later builders.
            return parameter;
        }

        /// <summary>
        /// Preview用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Preview用コマンドパラメータ</returns>
        private CDtCommandParameter createPreviewCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // Preview ids check their argument count strictly and throw ArgumentException on a
            // mismatch. Here the single argument must be a list of view items; a null list or any
            // null element also throws, in setArgsToTargetItems.
            if (i_commandId == DtCommandId.SelectPreviewContainer || i_commandId == DtCommandId.ChangeContainerAndSelectedState)
            {
                if (i_args == null || i_args.Length != 1)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                setArgsToTargetItems(i_args[0] as IList<IDtViewItemInfo>, parameter);
            }
            else if (i_commandId == DtCommandId.OpenContainer)
            {
                if (i_args == null || i_args.Length != 1)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                // OpenContainer targets exactly the one given item and throws when that argument
                // is not an IDtViewItemInfo.
                setArgsToTargetItems(i_args[0] as IDtViewItemInfo, parameter);
            }
            else if (i_commandId == DtCommandId.ChangePreviewSelectedState)
            {
                // Exactly two arguments: the item, which becomes the target, and CDtPreviewArgs,
                // which becomes the payload. A wrong-typed second argument becomes a null payload.
                if (i_args == null || i_args.Length != 2)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                parameter = new CDtCommandParameter<CDtPreviewArgs>(i_commandId, m_browserType, i_isSync, i_args[1] as CDtPreviewArgs);
                setArgsToTargetItems(i_args[0] as IDtViewItemInfo, parameter);
            }
            else if (i_commandId == DtCommandId.ChangePreview || i_commandId == DtCommandId.MoveBackPreviewHistory
                || i_commandId == DtCommandId.CmdPreviewPaneZoomSetting || i_commandId == DtCommandId.CmdPreviewPaneUpdateStatus
                || i_commandId == DtCommandId.PreviewImage || i_commandId == DtCommandId.SetFileViewThumbnailZoom)
            {
                // These ids take one CDtPreviewArgs payload, which is null when the argument has
                // another type, and always target the current preview item.
                if (i_args == null || i_args.Length != 1)
                {
                   throw new ArgumentException(i_commandId.ToString());
                }
                CDtPreviewArgs arg = i_args[0] as CDtPreviewArgs;
                parameter = new CDtCommandParameter<CDtPreviewArgs>(i_commandId, m_browserType, i_isSync, arg);
                setPreviewTargetItems(parameter);
            }
            else if (i_commandId == DtCommandId.PreviewNext)
            {
                // PreviewNext needs at least three arguments. The whole array is the payload, so
                // extra arguments are passed on.
                if (i_args == null || i_args.Length < 3)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                parameter = new CDtCommandParameter<object[]>(i_commandId, m_browserType, i_isSync, i_args);
                setPreviewTargetItems(parameter);
            }
            else if (i_commandId == DtCommandId.ChangeToViewerMode)
            {
                // && binds tighter than ||, so the test reads "null, or a length other than 2 or
                // 3". For example, 2 and 3 pass, while 1 and 4 throw.
                if (i_args == null || i_args.Length != 2 && i_args.Length != 3)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                parameter = new CDtCommandParameter<object[]>(i_commandId, m_browserType, i_isSync, i_args);
                setPreviewTargetItems(parameter);
            }
            // Null for non-preview ids.
            return parameter;
        }

        /// <summary>
        /// PreviewEdit用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>PreviewEdit用コマンドパラメータ</returns>
        private CDtCommandParameter createPreviewEditCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // Edit end needs exactly one argument. Its payload is null when that argument is not
            // CDtPreviewEditArgs. The target is the preview item.
            if (i_commandId == DtCommandId.DtFunc_PreviewEditEnd)
            {
                if (i_args == null || i_args.Length != 1)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                CDtPreviewEditArgs arg = i_args[0] as CDtPreviewEditArgs;
                parameter = new CDtCommandParameter<CDtPreviewEditArgs>(i_commandId, m_browserType, i_isSync, arg);
                setPreviewTargetItems(parameter);
            }
            else if (i_commandId == DtCommandId.DeleteParts)
            {
                // DeleteParts ignores its arguments and targets only the preview item.
                parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                setPreviewTargetItems(parameter);
            }
            else if (i_commandId == DtCommandId.OutputPartsListWithFlag)
            {
                // Uses a direct cast, so a non-null argument of another type throws
                // InvalidCastException, which is not caught by the callers.
                if (i_args == null || i_args.Length != 1)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                parameter = new CDtCommandParameter<CDtPreviewArgs>(i_commandId, m_browserType, i_isSync, (CDtPreviewArgs)i_args[0]);
                setPreviewTargetItems(parameter);
            }
            return parameter;
        }

        /// <summary>
        /// Property用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Property用コマンドパラメータ</returns>
        private CDtCommandParameter createPropertyCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // Validation passes an optional string payload and takes targets from the current
            // pane.
            if (i_commandId == DtCommandId.CmdPropertyPaneValidate)
            {
                if (i_args.Length == 1 && i_args[0] is String)
                {
                    parameter = new CDtCommandParameter<String>(i_commandId, m_browserType, i_isSync, i_args[0] as String);
                    setCurrentTargetItems(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.PropertyUpdateQueue)
            {
                // The queued property update uses the Ex variant. Property edits are made while
                // the Property pane is current, and plain setCurrentTargetItems would give no
                // targets there.
                if (i_args.Length == 1 && i_args[0] is CDtPropertyUpdateArgs)
                {
                    parameter = new CDtCommandParameter<CDtPropertyUpdateArgs>(i_commandId, m_browserType, i_isSync, (CDtPropertyUpdateArgs)i_args[0]);
                    setCurrentTargetItemsEx(parameter);
                }
                else
                {
                    parameter = new CDtCommandParameter(i_commandId, m_browserType, i_isSync);
                    setCurrentTargetItemsEx(parameter);
                }
            }
            // Null for ids other than the two property commands.
            return parameter;
        }

        /// <summary>
        /// Input用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Input用コマンドパラメータ</returns>
        private CDtCommandParameter createInputCommandParameter(DtCommandId i_commandId, bool i_isSync, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // The first argument must be non-null, or ArgumentException is thrown. A non-null
            // argument of another type becomes a null payload.
            if (i_commandId == DtCommandId.SendIcon || i_commandId == DtCommandId.SendIconRemove)
            {
                if (i_args[0] == null)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                CDtInputIconViewModel iconVM = i_args[0] as CDtInputIconViewModel;
                parameter = new CDtCommandParameter<CDtInputIconViewModel>(i_commandId, m_browserType, i_isSync, iconVM);
                setCurrentTargetItems(parameter);
            }
            // Null for ids other than the two input-icon commands.
            return parameter;
        }

        /// <summary>
        /// Output用CommandParameterを生成する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_isSync">[in]同期か</param>
        /// <param name="i_isCanExecute">[in]CanExecuteか</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>Output用コマンドパラメータ</returns>
        private CDtCommandParameter createOutputCommandParameter(DtCommandId i_commandId, bool i_isSync, bool i_isCanExecute, params object[] i_args)
        {
            CDtCommandParameter parameter = null;
            // Icon-add ids are always dispatched synchronously, ignoring i_isSync. They carry the
            // first argument as a string and add no targets.
            if (i_commandId == DtCommandId.OutputIconAdd || i_commandId == DtCommandId.OutputIconPluralAdd)
            {
                if (i_args[0] == null)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                string doubleValue = i_args[0] as string;
                parameter = new CDtCommandParameter<string>(i_commandId, m_browserType, true, doubleValue);
            }
            else if (i_commandId == DtCommandId.OutputIconEdit ||
                     i_commandId == DtCommandId.OutputIconExecute ||
                     i_commandId == DtCommandId.OutputIconColorEdit ||
                     i_commandId == DtCommandId.OutputIconRemove ||
                     i_commandId == DtCommandId.OutputIconShowRemoteUI ||
                     i_commandId == DtCommandId.OutputIconOpenFolder)
            {
                // These icon ids are also forced synchronous. OutputIconExecute picks its targets
                // through setActiveTargetItems, which knows whether this is a probe. The others
                // use the file list selection.
                if (i_args[0] == null)
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
                CDtOutputIconViewModel iconVM = i_args[0] as CDtOutputIconViewModel;
                parameter = new CDtCommandParameter<CDtOutputIconViewModel>(i_commandId, m_browserType, true, iconVM);
                if (i_commandId == DtCommandId.OutputIconExecute)
                {
                    setActiveTargetItems((CDtCommandParameter<CDtOutputIconViewModel>)parameter, i_isCanExecute);
                }
                else
                {
                    setFileListTargetItems(parameter);
                }
            }
            else if (i_commandId == DtCommandId.OutputIconDrop ||
                     i_commandId == DtCommandId.OutputIconSort ||
                     i_commandId == DtCommandId.AddFileIcon ||
                     i_commandId == DtCommandId.AddPrinterIcon ||
                     i_commandId == DtCommandId.OutputIconDropSortPrint ||
                     i_commandId == DtCommandId.OutputIconDropCancel ||
                     i_commandId == DtCommandId.AddMergeDrawMemoParts)
            {
                // Drop-related ids need a single CDtDragDropArgs, or ArgumentException is thrown.
                if (i_args.Length == 1 && i_args[0] is CDtDragDropArgs)
                {
                    CDtDragDropArgs arg = (CDtDragDropArgs)i_args[0];
                    parameter = new CDtCommandParameter<CDtDragDropArgs>(i_commandId, m_browserType, i_isSync, arg);
                    if (i_commandId == DtCommandId.OutputIconDrop ||
                        i_commandId == DtCommandId.OutputIconDropCancel ||
                        i_commandId == DtCommandId.OutputIconDropSortPrint)
                    {
                        // For drop, drop-cancel and sort-print, targets come from the dragged
                        // data. A false result, meaning no readable data or a mismatch, rejects
                        // the command with ArgumentException.
                        if (!setDropArgsToTargetItems(arg, parameter))
                        {
                            throw new ArgumentException(i_commandId.ToString());
                        }
                    }
                    else
                    {
                         // The remaining ids of this group take the current pane selection,
                         // regardless of what was dragged.
                         setCurrentTargetItems(parameter);
                    }
                }
                else
                {
                    throw new ArgumentException(i_commandId.ToString());
                }
            }
            // Null for ids outside the three output groups.
            return parameter;
        }

        /// <summary>
        /// CommandParameterのターゲットアイテムを対象ペインのアイテムに設定する
        /// </summary>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        private void setCurrentTargetItems(CDtCommandParameter io_parameter)
        {
            // In the Navigation pane the target depends on the selected tab: the tree node for a
            // tree tab, the list item for a list tab, nothing when none is selected. In the
            // FileList pane every selected item is a target. Every other pane adds nothing.
            if (m_status.CurrentPane == DtPaneType.Navigation)
            {
                if (m_status.SelectedNavigationTab.NavigationType == DtNavigationType.Tree && m_status.SelectedNavigationNode != null)
                {
                    io_parameter.TargetItems.Add(m_status.SelectedNavigationNode.ViewItem);
                }
                else if (m_status.SelectedNavigationTab.NavigationType == DtNavigationType.List && m_status.SelectedNavigationListItem != null)
                {
                    io_parameter.TargetItems.Add(m_status.SelectedNavigationListItem);
                }
            }
            else if (m_status.CurrentPane == DtPaneType.FileList)
            {
                // Items are appended in selection order. The parameter is fresh from its builder,
                // so nothing is duplicated.
                foreach (IDtViewItemInfo item in m_status.SelectedFileListItems)
                {
                    io_parameter.TargetItems.Add(item);
                }
            }
            else
            {
                //対象なし
            }
        }

        /// <summary>
        /// CommandParameterのターゲットアイテムを対象ペインのアイテムに設定する
        /// </summary>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        private void setCurrentTargetItemsEx(CDtCommandParameter io_parameter)
        {
            // The Property and Preview panes take their targets from the file list
            // selection.
            if (m_status.CurrentPane == DtPaneType.Property || m_status.CurrentPane == DtPaneType.Preview)
            {
                setFileListTargetItems(io_parameter);
            }
            else
            {
                // The Navigation and FileList panes behave exactly as in setCurrentTargetItems.
                // With Preview current and three files selected, this variant gives three targets
                // where the plain one gives none.
                setCurrentTargetItems(io_parameter);
            }
        }

        /// <summary>
        /// CommandParameterのターゲットアイテムをファイルリストのアイテムに設定する
        /// </summary>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        private void setFileListTargetItems(CDtCommandParameter io_parameter)
        {
            // Ignores which pane is current and appends every selected file list item. An empty
            // selection leaves the targets unchanged.
            foreach (IDtViewItemInfo item in m_status.SelectedFileListItems)
            {
                io_parameter.TargetItems.Add(item);
            }
        }

        /// <summary>
        /// CommandParameterのターゲットアイテムをPreviewPaneに設定する
        /// </summary>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        private void setPreviewTargetItems(CDtCommandParameter io_parameter)
        {
            // Appends exactly one target, the current preview item's ItemInfo.
            io_parameter.TargetItems.Add(m_status.PreviewItem.ItemInfo);
        }

        /// <summary>
        /// CommandParameterのターゲットアイテムを引数のアイテムに設定する
        /// </summary>
        /// <param name="i_args">[in]引数リスト</param>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        private static void setArgsToTargetItems(IList<IDtViewItemInfo> i_args, CDtCommandParameter io_parameter)
        {
            // A null list throws with the command id as the message. Each element goes through the
            // single-item overload, so a null element throws too, after the earlier elements were
            // already added.
            if (i_args == null)
            {
                throw new ArgumentException(io_parameter.Id.ToString());
            }
            foreach (IDtViewItemInfo itemInfo in i_args)
            {
                setArgsToTargetItems(itemInfo, io_parameter);
            }
        }

        /// <summary>
        /// CommandParameterのターゲットアイテムを引数のアイテムに設定する
        /// </summary>
        /// <param name="i_args">[in]引数</param>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        private static void setArgsToTargetItems(IDtViewItemInfo i_args, CDtCommandParameter io_parameter)
        {
            if (i_args == null)
            {
                throw new ArgumentException(io_parameter.Id.ToString());
            }
            // The item is appended as given. The null check above is the only validation.
            io_parameter.TargetItems.Add(i_args);
        }

        /// <summary>
        /// CommandParameterのアクティブなアイテムをターゲットアイテムに設定する
        /// </summary>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        /// <param name="i_isCanExecute">[in]CanExecuteか</param>
        private void setActiveTargetItems(CDtCommandParameter<CDtOutputIconViewModel> io_parameter, bool i_isCanExecute)
        {
            // An active PreviewWindow browser supplies the targets from its own selection, whether
            // the call is a probe or an execution.
            CDtUIAgent previewEditAgent = m_logicViewModel.GetTargetAgent(DtBrowserType.PreviewWindow);
            if (previewEditAgent != null && ((IDtBrowserInnerViewModel)previewEditAgent.Browser).IsActive)
            {
                foreach (IDtViewItemInfo itemInfo in previewEditAgent.Browser.Status.SelectedFileListItems)
                {
                    io_parameter.TargetItems.Add(itemInfo);
                }
            }
            else if (i_isCanExecute)
            {
                // When probing without an active PreviewWindow, navigation-capable icons use the
                // Ex targets. Other icons use the file list unless the Navigation pane is current,
                // where they get none; for example, a probe in the Navigation pane with
                // CanExecuteNavigationItem false has no targets.
                if (io_parameter.Args.CanExecuteNavigationItem)
                {
                    setCurrentTargetItemsEx(io_parameter);
                }
                else if (m_status.CurrentPane != DtPaneType.Navigation)
                {
                    setFileListTargetItems(io_parameter);
                }
            }
            else
            {
                // A real execution without an active PreviewWindow always targets the file list
                // selection.
                setFileListTargetItems(io_parameter);
            }
        }

        /// <summary>
        /// CommandPrameterのターゲットアイテムをDropArgs情報に基づいて設定する
        /// </summary>
        /// <param name="i_args">[in]引数</param>
        /// <param name="io_parameter">[in,out]コマンドパラメータ</param>
        /// <returns>true:ドラッグ情報を取得できた false:失敗</returns>
        private bool setDropArgsToTargetItems(CDtDragDropArgs i_args, CDtCommandParameter io_parameter)
        {
            // The dragged data is read under the "BrowserDataFormat" format. If it is absent or of
            // another type, the result is false, which makes the caller throw.
            CDtClipboardData clpData = i_args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
            if (clpData == null)
            {
                return false;
            }
            // The paths are copied into a list once, so the repeated Any checks below all read the
            // same snapshot.
            IList<string> filePaths = new Collection<string>(clpData.GetFilePaths());
            // Preview drags take the PreviewWindow browser's selection, filtered to the dragged
            // paths. Location matching ignores case. The result is true even when nothing matched,
            // and false when there is no PreviewEdit agent.
            if (clpData.DragSourceType == DtDragSourceType.Preview)
            {
                CDtUIAgent previewEditAgent = m_logicViewModel.GetTargetAgent(DtBrowserType.PreviewWindow);
                if (previewEditAgent != null)
                {
                    foreach (IDtViewItemInfo selectItem in previewEditAgent.Browser.Status.SelectedFileListItems)
                    {
                        if (filePaths.Any(x => selectItem.EqualsLocation(x, StringComparison.OrdinalIgnoreCase)))
                        {
                            io_parameter.TargetItems.Add(selectItem);
                        }
                    }
                    return true;
                }
            }
            else if (clpData.DragSourceType == DtDragSourceType.Log)
            {
                // A Log drag takes the file list selection and succeeds only when exactly one path
                // was dragged and every target matches it. For example, one path with two selected
                // items of which one differs gives false; zero or several paths reach the final
                // false.
                setFileListTargetItems(io_parameter);
                if (filePaths.Count == 1)
                {
                    foreach (IDtViewItemInfo targetItem in io_parameter.TargetItems)
                    {
                        if (!filePaths.Any(x => targetItem.EqualsLocation(x, StringComparison.OrdinalIgnoreCase)))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            else
            {
                // Any other source takes the current pane selection, and each target must match
                // one of the dragged paths. With no dragged paths, nothing is compared and the
                // result is true.
                setCurrentTargetItems(io_parameter);
                if (filePaths.Count > 0)
                {
                    foreach (IDtViewItemInfo targetItem in io_parameter.TargetItems)
                    {
                        if (!filePaths.Any(x => targetItem.EqualsLocation(x, StringComparison.OrdinalIgnoreCase)))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            // Reached by a Preview drag without a PreviewWindow agent, and by a Log drag whose
            // path count is not one.
            return false;
        }

        /// <summary>
        /// ブラウザ状態を確認して特殊処理を実行する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        /// <param name="i_args">[in]引数</param>
        /// <returns>true:実行可能  false:コマンド中止</returns>
        private bool checkBrowserStatus(DtCommandId i_commandId, params object[] i_args)
        {
            // Check yields pairs of a command id and a result. They are handled in order, and the
            // first one that cannot be satisfied aborts the command. Ids other than the four below
            // are ignored.
            foreach (var item in m_statusChecker.Check(i_commandId))
            {
                if (item.Key == DtCommandId.RenameStart && item.Value == DtCheckResultType.OwnerCancel)
                {
                    // RenameStart with OwnerCancel blocks the command while a rename start is
                    // being processed, unless the command itself carries rename args.
                    if (!checkCanRenameStart(i_args))
                    {
                        CDtDefines.Logger.LogComment(15u, "ExecuteCancel by RenameStart : {0}", i_commandId.ToString());
                        return false;
                    }
                }
                else if (item.Key == DtCommandId.RenameCancel)
                {
                    // A pending rename is ended first: cancelled when the result is Cancel,
                    // committed otherwise. If it stays in edit mode, the command is dropped.
                    if (!this.ExecuteRename(item.Value == DtCheckResultType.Cancel))
                    {
                        CDtDefines.Logger.LogError("ExecuteCancel by Rename : {0}", i_commandId.ToString());
                        return false;
                    }
                    else
                    {
                        // The column sort (id103021) is asked again once the rename has ended, and it is
                        // dropped if it can no longer run. CanExecute does not go through
                        // checkBrowserStatus, so this check cannot loop back here.
                        if (i_commandId == DtCommandId.id103021 && (!this.CanExecute(i_commandId)))
                        {
                            return false;
                        }
                    }
                }
                else if (item.Key == DtCommandId.PropertyUpdateQueue)
                {
                    // FixContinue keeps the property edit open after saving. Any other result ends
                    // it, and the command is dropped if the edit is still active afterwards.
                    if (!this.ExecutePropertyUpdate(item.Value == DtCheckResultType.FixContinue))
                    {
                        CDtDefines.Logger.LogError("ExecuteCancel by PropertyUpdate : {0}", i_commandId.ToString());
                        return false;
                    }
                }
                else if (item.Key == DtCommandId.MemoUpdate)
                {
                    // A pending memo edit is saved through the parameterless overload. The command
                    // is dropped if the memo is still being edited afterwards.
                    if (!this.ExecuteMemoUpdate())
                    {
                        CDtDefines.Logger.LogError("ExecuteCancel by MemoUpdate : {0}", i_commandId.ToString());
                        return false;
                    }
                }
            }
            // True when every reported item was resolved, or when the checker reported nothing.
            return true;
        }

        /// <summary>
        /// ブラウザ状態を更新する
        /// </summary>
        /// <param name="i_commandId">[in]コマンドID</param>
        private void postProcess(DtCommandId i_commandId)
        {
            // 追加処理失敗時はNULLのまま
            if (i_commandId == DtCommandId.RenameStart && m_renameStartArgs != null)
            {
                // The processing flag is cleared before the field is reset, so the edit box is no
                // longer treated as busy and a later postProcess does not clear it again.
                m_renameStartArgs.SetIsRenameProcessing(false);
                m_renameStartArgs = null;
                // If the RenameStart did not leave the browser renaming, the window's edit box is
                // released. Afterwards checkCanRenameStart and executeRenameCore find no edit box
                // and let commands through.
                if (m_status.IsRenaming == false)
                {
                    IDtBrowserWindow window = m_logicViewModel.Agents[m_browserType].OwnerWindow as IDtBrowserWindow;
                    if (window != null)
                    {
                        window.EditBoxControl = null;
                    }
                }
            }
        }
    }
}
