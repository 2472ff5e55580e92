/*
 * Applies one change to a folder's auto-execution setting (add, remove, suspend, resume or edit),
 * chosen by SettingType, and then refreshes the views that show it. The constructor captures every
 * input once. Execute runs exactly one private handler, which works through the
 * CDtAutoExecutionFolderManager singleton and, for remove and suspend, also queues task cleanup on
 * the task manager's dispatcher. The shared FolderAutoExecutionResultList starts empty and is
 * passed to each folder-manager call; after the handler returns, the view refresh reads whatever
 * entries it holds to update tree items, the document monitor and the auto-execution column. Each
 * handler turns exceptions into a CDtResultData with an error message, and Execute stores it in
 * ResultData; a static helper separately decides which view items can be auto-execution targets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// フォルダの自動実行の実行処理を行う
    /// </summary>
    public class CDtFolderAutoExecutionExecutor
    {
        /// <summary>
        /// 返却データ内容
        /// </summary>
        public CDtResultData ResultData { get; private set; }

        /// <summary>
        /// ルートパス
        /// </summary>
        public string LibraryRootPath { get; private set; }

        /// <summary>
        /// 対象アイテム
        /// </summary>
        public IDtAutoExecutionTargetViewItem TargetItem { get; private set; }

        /// <summary>
        /// 自動実行設定種別
        /// </summary>
        public DtFolderAutoExecutionExecutorSettingType SettingType { get; private set; }

        /// <summary>
        /// 自動実行種別
        /// </summary>
        public DtAutoExecutionType AutoExecutionType { get; private set; }

        /// <summary>
        /// プリント設定
        /// </summary>
        public CDtAutoExecutionPrintSettings PrintSettings { get; private set; }

        /// <summary>
        /// PDF変換設定
        /// </summary>
        public CDtAutoExecutionConvertPdfSettings ConvertPdfSettings { get; private set; }

        /// <summary>
        /// 論理ビューモデル
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; private set; }

        /// <summary>
        /// UI実行エージェント
        /// </summary>
        public CDtUIAgent ExecuteAgent { get; private set; }

        /// <summary>
        /// オーナーウィンドウの情報
        /// </summary>
        public CDtBrowserDialogOwnerWindowInfo OwnerWindowInfo { get; private set; }

        /// <summary>
        /// フォルダの自動実行の実行結果一覧
        /// </summary>
        public IList<CDtUpdateAutoExecutionTargetData> FolderAutoExecutionResultList { get; private set; }

        /// <summary>
        /// 一時的に停止するかどうか
        /// </summary>
        public bool IsSuspended { get; private set; }

        /// <summary>
        /// 生成。
        /// </summary>
        /// <param name="i_libraryRootPath">ルートパス</param>
        /// <param name="i_targetItem">対象アイテム</param>
        /// <param name="i_settingType">フォルダの自動実行設定種別</param>
        /// <param name="i_autoExecutionType">自動化種別</param>
        /// <param name="i_printSettings">プリント設定</param>
        /// <param name="i_convertPdfSettings">PDF変換設定</param>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_executeAgent">実行エージェント</param>
        /// <param name="i_ownerWindowInfo">オーナーウィンドウの情報</param>
        /// <param name="i_isSuspended">一時停止するかどうか</param>
        public CDtFolderAutoExecutionExecutor(string i_libraryRootPath, IDtViewItemInfo i_targetItem,
            DtFolderAutoExecutionExecutorSettingType i_settingType, DtAutoExecutionType i_autoExecutionType,
            CDtAutoExecutionPrintSettings i_printSettings, CDtAutoExecutionConvertPdfSettings i_convertPdfSettings,
            CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, bool i_isSuspended)
        {
            // All properties have private setters, so after construction only ResultData changes,
            // and only inside Execute.
            LibraryRootPath = i_libraryRootPath;
            // The `as` cast yields null when the item does not implement
            // IDtAutoExecutionTargetViewItem; a handler that then reads
            // AutoExecutionFolderLocation throws, and its own catch reports that as a failure.
            TargetItem = i_targetItem as IDtAutoExecutionTargetViewItem;
            SettingType = i_settingType;
            AutoExecutionType = i_autoExecutionType;
            PrintSettings = i_printSettings;
            ConvertPdfSettings = i_convertPdfSettings;
            LogicViewModel = i_logicViewModel;
            ExecuteAgent = i_executeAgent;
            OwnerWindowInfo = i_ownerWindowInfo;
            // Each instance gets its own list, and Execute never clears it, so it holds the
            // entries from every call made on this instance.
            FolderAutoExecutionResultList = new List<CDtUpdateAutoExecutionTargetData>();
            // Only createAddAutoExecutionTarget reads this flag, when it builds a new target;
            // suspend and resume work on the target already registered.
            IsSuspended = i_isSuspended;
        }

        /// <summary>
        /// 実行
        /// </summary>
        public void Execute()
        {
            // Reset first so that a SettingType matching none of the five branches leaves a fresh
            // default CDtResultData rather than a result from an earlier call.
            ResultData = new CDtResultData();
            try
            {
                // Only one branch runs. Every handler catches Exception internally, so normally no
                // exception leaves this try and the handler's result is always stored.
                if (SettingType.Equals(DtFolderAutoExecutionExecutorSettingType.Add))
                {
                    ResultData = addAutoExecuteTarget();
                }
                else if (SettingType.Equals(DtFolderAutoExecutionExecutorSettingType.Remove))
                {
                    ResultData = removeAutoExecuteTarget();
                }
                else if (SettingType.Equals(DtFolderAutoExecutionExecutorSettingType.Suspend))
                {
                    ResultData = suspendAutoExecuteTarget();
                }
                else if (SettingType.Equals(DtFolderAutoExecutionExecutorSettingType.Start))
                {
                    ResultData = startAutoExecuteTarget();
                }
                else if (SettingType.Equals(DtFolderAutoExecutionExecutorSettingType.Edit))
                {
                    ResultData = editAutoExecuteTarget();
                }
            }
            finally
            {
                // Runs after every dispatch, including failed ones. It updates tree items first,
                // then the document monitor, then the column display. When a handler fails before
                // reaching the folder manager, the list can be empty; the item loops then do
                // nothing, but the column visibility is still recomputed.
                updateView(LogicViewModel, ExecuteAgent, FolderAutoExecutionResultList);
            }
        }

        /// <summary>
        /// 自動実行対象の追加
        /// </summary>
        /// <returns>自動実行結果</returns>
        private CDtResultData addAutoExecuteTarget()
        {
            // Replaced by the result of createAddAutoExecutionTarget. On success this method never
            // sets Success itself but keeps the Success already set there.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(addAutoExecuteTarget)));

                //自動実行対象の作成
                CDtAutoExecutionTarget autoExecutionTarget = null;
                // The target is built before anything is registered, so a failure while building
                // it returns early and leaves the folder manager untouched.
                result = createAddAutoExecutionTarget(out autoExecutionTarget);

                // On Failure the error message created in createAddAutoExecutionTarget is passed
                // up unchanged. Because the return is inside the try, the finally block still logs
                // the end of the call.
                if (result.Result == DtResultType.Failure)
                {
                    return result;
                }

                //フォルダの監視の追加
                CDtAutoExecutionFolderManager.Instance.AddAutoExecutionTarget(autoExecutionTarget, FolderAutoExecutionResultList);
            }
            catch (ArgumentException ex)
            {
                // The catches run from most specific to most general. Each uses message id
                // MG_FLV_0019 with its own error-code key: "001" for ArgumentException, "011" for
                // IOException and "021" for any other exception. These keys tell the add failures
                // apart from those of the other handlers.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // For WebException the result is filled by CDtExceptionUtility; this method does
                // not set Failure itself on that path.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            finally
            {
                // Runs on both the normal and the early-return path, so every call logs its final
                // Result.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(addAutoExecuteTarget)), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// 自動実行対象作成（追加）
        /// </summary>
        /// <param name="o_addAutoExecutionTarget">自動実行対象（追加）</param>
        /// <returns>処理結果</returns>
        private CDtResultData createAddAutoExecutionTarget(out CDtAutoExecutionTarget o_addAutoExecutionTarget)
        {
            // The result starts as a default value and becomes Success only after the target has
            // been built.
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(createAddAutoExecutionTarget)));

                // Assigned null at the start and again in the catch, so the out parameter is
                // definitely assigned on every return path, as C# requires.
                o_addAutoExecutionTarget = null;
                CDtAutoExecutionTarget autoExecutionTarget = null;

                //プリント
                if (AutoExecutionType.Equals(DtAutoExecutionType.Print))
                {
                    // Print targets are built from PrintSettings and ConvertPdf targets from
                    // ConvertPdfSettings; each call uses the same folder location, root path and
                    // suspend flag.
                    autoExecutionTarget = new CDtAutoExecutionTarget(LibraryRootPath,
                        TargetItem.AutoExecutionFolderLocation, AutoExecutionType, IsSuspended, PrintSettings);
                }
                //PDF変換
                else if (AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
                {
                    autoExecutionTarget = new CDtAutoExecutionTarget(LibraryRootPath,
                        TargetItem.AutoExecutionFolderLocation, AutoExecutionType, IsSuspended, ConvertPdfSettings);

                }

                // For any AutoExecutionType other than Print or ConvertPdf, autoExecutionTarget
                // stays null and the result is still Success, so null is what reaches the caller.
                o_addAutoExecutionTarget = autoExecutionTarget;
                result.Result = DtResultType.Success;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                // Error-code key "031" covers every exception raised while building the target.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                o_addAutoExecutionTarget = null;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(createAddAutoExecutionTarget)), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// 自動実行対象の削除
        /// </summary>
        /// <returns>自動実行結果</returns>
        private CDtResultData removeAutoExecuteTarget()
        {
            // Removing unregisters the folder's watch, deletes its entry from the auto-execution
            // file list and clears its queued and running tasks.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(removeAutoExecuteTarget)));

                // 自動実行対象取得
                CDtAutoExecutionTarget target = CDtAutoExecutionFolderManager.Instance.
                    GetAutoExecutionTarget(TargetItem.AutoExecutionFolderLocation);

                // フォルダの監視の削除
                CDtAutoExecutionFolderManager.Instance.RemoveAutoExecutionTarget(target, FolderAutoExecutionResultList);

                //フォルダの自動実行ファイルリストの削除
                CDtAutoExecutionFilesManager.Instance.DeleteFolderItem(target.FolderPath);
                // Saved straight after the DeleteFolderItem call, so the persisted file list no
                // longer contains the removed folder. Both calls use target.FolderPath from the
                // registered target, not the view item's location.
                CDtAutoExecutionFilesManager.Instance.Save();

                // 自動実行タスクの削除
                Action suspendAutoExecutionTaskManager = () =>
                {
                    // Runs on the task manager's dispatcher. Deleting the folder's queued tasks
                    // and cancelling its running ones happen between SuspendThreadLoop and
                    // ResumeThreadLoop, so the loop stays paused while the folder's tasks are
                    // removed.
                    LogicViewModel.AutoExecutionTaskManager.SuspendThreadLoop();
                    LogicViewModel.AutoExecutionTaskManager.DeleteFolderTasks(TargetItem.AutoExecutionFolderLocation);
                    LogicViewModel.AutoExecutionTaskManager.CancelRunningFolderTasks(TargetItem.AutoExecutionFolderLocation);
                    LogicViewModel.AutoExecutionTaskManager.ResumeThreadLoop();
                };
                // If TaskDispatcher is null, the `?.` skips task cleanup without error.
                // BeginInvoke only queues the action and does not wait for it, so Success below is
                // set before the tasks have actually been removed.
                LogicViewModel.AutoExecutionTaskManager.TaskDispatcher?.
                     BeginInvoke(suspendAutoExecutionTaskManager);

                // Reached only after the watch removal and the file-list save have both returned
                // without throwing.
                result.Result = DtResultType.Success;
            }
            catch (ArgumentException ex)
            {
                // Same layout as in the add handler, with keys "041" for ArgumentException, "051"
                // for IOException and "061" for any other exception, while WebException again goes
                // to CDtExceptionUtility.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(removeAutoExecuteTarget)), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// フォルダの自動実行の一時停止
        /// </summary>
        /// <returns>自動実行結果</returns>
        private CDtResultData suspendAutoExecuteTarget()
        {
            // Unlike remove, suspending keeps the folder's file-list entry and running tasks. It
            // only pauses the watch and deletes the tasks still queued for the folder.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(suspendAutoExecuteTarget)));

                //自動実行対象取得
                CDtAutoExecutionTarget target = CDtAutoExecutionFolderManager.Instance.
                    GetAutoExecutionTarget(TargetItem.AutoExecutionFolderLocation);

                //フォルダの監視の一時停止
                CDtAutoExecutionFolderManager.Instance.SuspendAutoExecutionTarget(target, FolderAutoExecutionResultList);

                //自動実行タスクの一時停止
                Action suspendAutoExecutionTaskManager = () =>
                {
                    // The same suspend, delete, resume sequence as in remove, but without
                    // CancelRunningFolderTasks, so a task already running for the folder is
                    // allowed to finish.
                    LogicViewModel.AutoExecutionTaskManager.SuspendThreadLoop();
                    LogicViewModel.AutoExecutionTaskManager.DeleteFolderTasks(TargetItem.AutoExecutionFolderLocation);
                    LogicViewModel.AutoExecutionTaskManager.ResumeThreadLoop();
                };
                // As in remove, the cleanup is queued without waiting and is skipped when
                // TaskDispatcher is null.
                LogicViewModel.AutoExecutionTaskManager.TaskDispatcher?.
                     BeginInvoke(suspendAutoExecutionTaskManager);

                result.Result = DtResultType.Success;
            }
            catch (Exception ex)
            {
                // This handler has a single catch, so every exception type, including IOException
                // and WebException, maps to key "071".
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                // The return inside the catch still runs the finally block, so the Failure result
                // is logged.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(suspendAutoExecuteTarget)), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// フォルダの自動実行の再開
        /// </summary>
        /// <returns>自動実行結果</returns>
        private CDtResultData startAutoExecuteTarget()
        {
            // Resuming only restarts the folder watch. It makes no task-manager or file-list call,
            // so tasks deleted at suspend time are not put back here.
            CDtResultData result = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(startAutoExecuteTarget)));

                //自動実行対象取得
                CDtAutoExecutionTarget target = CDtAutoExecutionFolderManager.Instance.
                        GetAutoExecutionTarget(TargetItem.AutoExecutionFolderLocation);

                //フォルダの監視の再開
                CDtAutoExecutionFolderManager.Instance.StartAutoExecutionTarget(target, FolderAutoExecutionResultList);

                // Success depends only on StartAutoExecutionTarget returning without an exception.
                result.Result = DtResultType.Success;
            }
            catch (Exception ex)
            {
                // Any exception maps to key "081", and the finally block still logs the Failure.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(startAutoExecuteTarget)), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// フォルダの自動実行の保存
        /// </summary>
        /// <returns>自動実行結果</returns>
        private CDtResultData editAutoExecuteTarget()
        {
            // This is the only handler that starts at Failure.
            CDtResultData result = new CDtResultData();
            // If AutoExecutionType is neither Print nor ConvertPdf, no settings are updated and
            // Failure is returned with no error message attached.
            result.Result = DtResultType.Failure;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(editAutoExecuteTarget)));

                //自動実行対象取得
                CDtAutoExecutionTarget target = CDtAutoExecutionFolderManager.Instance.
                    GetAutoExecutionTarget(TargetItem.AutoExecutionFolderLocation);

                //プリント
                if (AutoExecutionType.Equals(DtAutoExecutionType.Print))
                {
                    // The settings object passed to UpdateSettings follows AutoExecutionType. For
                    // example, a Print folder receives PrintSettings even if ConvertPdfSettings
                    // was also supplied.
                    CDtAutoExecutionFolderManager.Instance.UpdateSettings(target,
                    PrintSettings, FolderAutoExecutionResultList);

                    result.Result = DtResultType.Success;
                }
                //PDF変換
                else if (AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
                {
                    CDtAutoExecutionFolderManager.Instance.UpdateSettings(target,
                     ConvertPdfSettings, FolderAutoExecutionResultList);

                    result.Result = DtResultType.Success;
                }
            }
            catch (Exception ex)
            {
                // Any exception maps to key "091". The early return keeps Failure, and the finally
                // block logs it.
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Failure;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." +
                        CIwLogger.GetMethodName(nameof(editAutoExecuteTarget)), "Result = {0}", result.Result);
            }

            return result;
        }

        /// <summary>
        /// 画面更新
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        /// <param name="i_executeAgent">UI実行エージェント</param>
        /// <param name="i_folderMonitorResultList">更新対象アイテム一覧</param>
        private static void updateView(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent,
            IList<CDtUpdateAutoExecutionTargetData> i_folderMonitorResultList)
        {
            // 更新対象の対象アイテム
            // (Browser)
            updateAutoExecutionTargetViewItem(i_logicViewModel, i_folderMonitorResultList);

            // (DocumentMonitor)
            updateDocumentMonitor(i_logicViewModel, i_folderMonitorResultList);

            // 自動実行カラムの表示
            updateAutoExecutionColumnInfo(i_logicViewModel, i_executeAgent, i_folderMonitorResultList);
        }

        /// <summary>
        /// 自動実行カラムの表示
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        /// <param name="i_executeAgent">UI実行エージェント</param>
        /// <param name="i_folderMonitorResultList">更新対象アイテム一覧</param>
        private static void updateAutoExecutionColumnInfo(CDtLogicViewModel i_logicViewModel, CDtUIAgent i_executeAgent,
            IList<CDtUpdateAutoExecutionTargetData> i_folderMonitorResultList)
        {
            // ファイル一覧の表示を更新
            Action updateFileListView = () =>
            {
                // The whole body runs inside Agent.Invoke; the try keeps most failures here from
                // reaching the caller of Execute.
                try
                {
                    #region 自動実行カラムの表示

                    // ツリーで選択したフォルダがFileListDataのフォルダと同じか確認
                    bool isSelectNode = false;
                    // The match check needs a selected navigation node, a file-list parent with an
                    // address and a non-null result list. If any of these is missing, isSelectNode
                    // stays false.
                    if (i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode != null &&
                        i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.ViewItem.Address != null &&
                        i_folderMonitorResultList != null)
                    {
                        foreach (CDtUpdateAutoExecutionTargetData item in i_folderMonitorResultList)
                        {
                            // isSelectNode becomes true as soon as any result entry's FolderPath
                            // names the folder whose contents the file list shows; the comparison
                            // uses OrdinalIgnoreCase, so paths differing only in letter case still
                            // match.
                            if (i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode.ViewItem.EqualsLocation(item.FolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                isSelectNode = true;
                                break;
                            }
                        }
                    }

                    // 自動実行カラムの表示制御
                    CDtTreeItemViewModel node = i_logicViewModel.Agent.NavigationHelper.
                        GetNavigationSelectedNode(DtTabId.CabinetTab);
                    // The column configuration is fetched for the node selected in the cabinet
                    // tab, which may differ from the file list's parent folder checked above.
                    CDtColumnConfig beforeColumnConfig = i_logicViewModel.CabinetPlugInDataManager.CabinetGridViewManager.GetGridView(node, i_logicViewModel);

                    if (beforeColumnConfig != null)
                    {
                        // The auto-execution status column is looked up by this fixed key. When
                        // the configuration has no such column, nothing is changed.
                        CDtColumnInfo autoExecutionColumnInfo = beforeColumnConfig.GetColumn("Selnevel.elroVo.AutoExecutionStatus");

                        // Visibility is only recomputed when the column exists and the cabinet-tab
                        // node has a view item.
                        if ((autoExecutionColumnInfo != null) && (node != null) && (node.ViewItem != null))
                        {
                            // 自動実行フォルダの場合、カラムを表示
                            if (node.ViewItem.IsAutoExecutionFolder && autoExecutionColumnInfo.IsChecked)
                            {
                                // The column is shown only when the node is an auto-execution
                                // folder and the user has the column checked; any other state,
                                // such as a folder just removed from auto-execution, hides it.
                                autoExecutionColumnInfo.IsVisible = true;
                            }
                            else
                            {
                                autoExecutionColumnInfo.IsVisible = false;
                            }

                            // 一覧フォルダの自動実行カラムの表示制御
                            if ((DtBrowserType.MainBrowser.Equals(i_executeAgent.Browser.Type) &&
                                 CDtCabinetGetListCommon.GetNavigationFileListViewFocusedItems(i_executeAgent) != null) ||
                                isSelectNode)
                            {
                                i_logicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = beforeColumnConfig;
                            }
                        }
                    }
                    #endregion
                }
                // 個別対応
                catch (Exception ex)
                {
                    // Every exception is logged. Only an exception whose runtime type is exactly
                    // System.Exception is rethrown; subclasses such as NullReferenceException or
                    // InvalidOperationException are logged and swallowed.
                    CDtDefines.Logger.LogErrorException(ex);

                    if (ex.GetType().Equals(typeof(Exception)))
                    {
                        // The bare throw rethrows the exception with its original stack trace.
                        throw;
                    }
                }
            };

            // The column update is handed to Agent.Invoke rather than run on the calling thread.
            i_logicViewModel.Agent.Invoke(updateFileListView);
        }

        /// <summary>
        /// ドキュメントモニターの更新
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        /// <param name="i_folderMonitorResultList">更新対象アイテム一覧</param>
        private static void updateDocumentMonitor(CDtLogicViewModel i_logicViewModel, IList<CDtUpdateAutoExecutionTargetData> i_folderMonitorResultList)
        {
            // Only the main browser notifies the document monitor; any other browser type skips
            // this step entirely.
            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
            {
                // The delegate is typed only as Delegate, so it is called through DynamicInvoke
                // with three arguments. DynamicInvoke checks the argument types at run time and
                // wraps any exception the target throws in TargetInvocationException.
                Delegate updateDocumentMonitorDelegate = i_logicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;

                if (updateDocumentMonitorDelegate != null)
                {
                    foreach (CDtUpdateAutoExecutionTargetData item in i_folderMonitorResultList)
                    {
                        // Each status maps to an update type: Add shows the folder, Edit refreshes
                        // its icon, and both Suspend and Start refresh its auto-execution status.
                        switch (item.UpdateTargetStatus)
                        {
                            case DtUpdateAutoExecutionTargetStatus.Add:
                                updateDocumentMonitorDelegate.DynamicInvoke(item.FolderPath, false, DtNewArrivalUpdateDataTypes.ViewAutoExecutionFolder);
                                break;
                            case DtUpdateAutoExecutionTargetStatus.Edit:
                                updateDocumentMonitorDelegate.DynamicInvoke(item.FolderPath, false, DtNewArrivalUpdateDataTypes.SetViewFolderIcon);
                                break;
                            case DtUpdateAutoExecutionTargetStatus.Suspend:
                            case DtUpdateAutoExecutionTargetStatus.Start:
                                updateDocumentMonitorDelegate.DynamicInvoke(item.FolderPath, false, DtNewArrivalUpdateDataTypes.SetViewAutoExecutionStatus);
                                break;
                            case DtUpdateAutoExecutionTargetStatus.Remove:
                                // Remove sends a list holding the cabinet path and the folder path
                                // instead of a single path, so both entries are refreshed with
                                // ViewNothing.
                                List<string> updateFolders = new List<string>()
                                {
                                    item.CabinetPath,
                                    item.FolderPath
                                };

                                updateDocumentMonitorDelegate.DynamicInvoke(updateFolders, false, DtNewArrivalUpdateDataTypes.ViewNothing);
                                break;
                            default:
                                // A status not handled above is only logged; no monitor update is
                                // sent for it.
                                CDtDefines.Logger.LogComment(65535u, "FolderPath={0} UpdateTargetStatus={1}", item.FolderPath, item.UpdateTargetStatus);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新対象アイテムの更新
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        /// <param name="i_folderMonitorResultList">更新対象アイテム一覧</param>
        private static void updateAutoExecutionTargetViewItem(CDtLogicViewModel i_logicViewModel, IList<CDtUpdateAutoExecutionTargetData> i_folderMonitorResultList)
        {
            // Nodes of the cabinet tab; when there are none, no view item is updated.
            CDtNavigationObservableCollection cabinetItems = i_logicViewModel.Agent.NavigationHelper.GetNavigationNodes(DtTabId.CabinetTab);

            if (cabinetItems != null)
            {
                foreach (CDtUpdateAutoExecutionTargetData item in i_folderMonitorResultList)
                {
                    CDtTreeItemViewModel node = null;

                    // Every cabinet is searched for every entry, and node is reassigned for each
                    // cabinet, so a folder found under several cabinets is updated in each one.
                    foreach (CDtTreeItemViewModel cabinet in cabinetItems)
                    {
                        // Print and ConvertPdf both search for Folder; Nothing searches for None.
                        DtViewItemInfoType targetType = ConvertDtViewItemInfoType(item.AutoExecutionType);
                        // The search type is derived from the entry's AutoExecutionType through
                        // ConvertDtViewItemInfoType.
                        node = cabinet.Search(item.FolderPath, targetType);

                        // 対象アイテムの更新
                        if ((node != null) && (node.ViewItem != null))
                        {
                            // A node whose view item does not implement
                            // IDtAutoExecutionTargetViewItem is skipped without logging.
                            IDtAutoExecutionTargetViewItem targetItem = node.ViewItem as IDtAutoExecutionTargetViewItem;

                            if (targetItem != null)
                            {
                                // 追加
                                if (item.UpdateTargetStatus.Equals(DtUpdateAutoExecutionTargetStatus.Add))
                                {
                                    // Add copies both the new type and the suspend flag from the
                                    // entry.
                                    targetItem.AutoExecutionType = item.AutoExecutionType;
                                    targetItem.IsSuspended = item.IsSuspended;
                                }
                                // 削除
                                else if (item.UpdateTargetStatus.Equals(DtUpdateAutoExecutionTargetStatus.Remove))
                                {
                                    // Remove resets the item to type None and marks it suspended,
                                    // whatever the entry holds.
                                    targetItem.AutoExecutionType = DtAutoExecutionType.None;
                                    targetItem.IsSuspended = true;

                                    // キャッシュのFileListView更新用のクローンにもセットする
                                    foreach (IDtViewItemInfo cacheItem in node.CacheItems.FileInfos)
                                    {
                                        // Each cached file is cast to CDtFileItemWrapper, then its
                                        // status is set to FileNotExecuted and its tooltip
                                        // cleared, so the cached file list stops showing
                                        // auto-execution status.
                                        CDtFileItemWrapper itemWrapper = cacheItem as CDtFileItemWrapper;

                                        itemWrapper.AutoExecutionStatus = DtAutoExecutionItemStatus.FileNotExecuted;
                                        itemWrapper.AutoExecutionStatusToolTipText = string.Empty;
                                    }
                                }
                                // 編集、一時停止、再開
                                else if (item.UpdateTargetStatus.Equals(DtUpdateAutoExecutionTargetStatus.Edit) ||
                                         item.UpdateTargetStatus.Equals(DtUpdateAutoExecutionTargetStatus.Suspend) ||
                                         item.UpdateTargetStatus.Equals(DtUpdateAutoExecutionTargetStatus.Start))
                                {
                                    // Edit, suspend and resume copy only IsSuspended; the item's
                                    // AutoExecutionType is left as it is.
                                    targetItem.IsSuspended = item.IsSuspended;
                                }
                                else
                                {
                                    // The continue moves on to the next cabinet for the same
                                    // entry, skipping the file-status refresh below for this node.
                                    CDtDefines.Logger.LogComment(65535u, "FolderPath={0} UpdateTargetStatus={1}", item.FolderPath, item.UpdateTargetStatus);
                                    continue;
                                }

                                // 入っているファイルの自動実行状態を更新
                                if (targetItem.IsAutoExecutionFolder)
                                {
                                    // Runs after the item has been updated, so the check uses the
                                    // folder's new state.
                                    CDtMonitorTargetUpdate.UpdateAutoExecutionStatusOfFilesInFolder(i_logicViewModel, targetItem.AutoExecutionFolderLocation);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 自動実行種別を表示種別に変換する
        /// </summary>
        /// <param name="i_type">自動実行種別</param>
        /// <returns>フォルダの自動実行の表示種別</returns>
        private static DtViewItemInfoType ConvertDtViewItemInfoType(DtAutoExecutionType i_type)
        {
            // Example: Print gives Folder, ConvertPdf gives Folder, Nothing or any other value
            // gives None.
            DtViewItemInfoType retType = DtViewItemInfoType.None;
            if (i_type.Equals(DtAutoExecutionType.None))
            {
                    retType = DtViewItemInfoType.None;
            }
            else if (i_type.Equals(DtAutoExecutionType.Print))
            {
                retType = DtViewItemInfoType.Folder;
            }
            else if (i_type.Equals(DtAutoExecutionType.ConvertPdf))
            {
                retType = DtViewItemInfoType.Folder;
            }

            return retType;
        }

        /// <summary>
        /// 自動実行フォルダの処理の対象アイテムかどうか
        /// </summary>
        /// <param name="i_autoExecutionTarget">[I ]対象アイテム</param>
        /// <returns>true=対象となるアイテム,false=対象外のアイテム</returns>
        public static bool CheckAutoExecutionFolderTargetItem(IDtViewItemInfo i_autoExecutionTarget)
        {
            // フォルダ
            if (i_autoExecutionTarget is CDtFolderItemWrapper)
            {
                // Every CDtFolderItemWrapper qualifies, whatever its contents.
                return true;
            }

            // 最新のファイル
            if (i_autoExecutionTarget is CDtCategorySearchItemWrapper)
            {
                // The type test above means this cast cannot yield null here.
                CDtCategorySearchItemWrapper wrapper = i_autoExecutionTarget
                    as CDtCategorySearchItemWrapper;

                // 条件で選択したフォルダが自動実行フォルダのアイテムだったら、自動実行フォルダのアイテムとみなす
                if (wrapper.ViewItemInfoType != DtViewItemInfoType.CategorySearchFolder)
                {
                    // A category search item counts unless it is itself a CategorySearchFolder.
                    return true;
                }
            }

            // Any other item type, and null (for which both `is` tests are false), is not a
            // target.
            return false;
        }

    }
}
