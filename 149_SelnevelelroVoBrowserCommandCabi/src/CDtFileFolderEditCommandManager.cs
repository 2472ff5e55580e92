/*
 * Decides whether three cabinet-tab commands may run, and runs them: changing a folder's
 * background color, emphasizing the selected files, and cancelling that emphasis. CanExecute and
 * Execute compare the command Id and hand off to a private check or execute method for that
 * command. They return null for a null parameter or an Id they don't match, so the caller can ask
 * another manager. The execute methods don't change anything themselves: they build an action
 * command and push it onto LogicViewModel.ActionCommandInvoker. InitializeMember must be called
 * first, because every check reads browser state through LogicViewModel.
 */
using System;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットタブのファイル／フォルダ編集機能に関するコマンドのマネージャークラス
    /// </summary>
    public class CDtFileFolderEditCommandManager : IDtCommandManager
    {
        #region プロパティ

        /// <summary>
        /// Logicクラス
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtFileFolderEditCommandManager()
        {
        }

        #endregion

        #region メソッド

        /// <summary>
        /// メンバーを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">Logicクラス</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // The value is stored without a null check, and every check and execute method later
            // dereferences LogicViewModel.
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// 指定したコマンドが実行可能かどうかを判定する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行可能な場合はtrue、実行不能な場合はfalse、
        /// 管理対象外のコマンドが指定された場合はnull
        /// </returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Starts as null so that an Id matching none of the branches below comes back as null,
            // meaning "not handled here", rather than false.
            bool? result = null;

            if (i_commandParameter == null)
            {
                // 管理対象外のコマンドが指定された場合はnullを戻す
                return null;
            }

            // Only the first matching branch runs. Each private check returns a plain bool, so a
            // matched Id never yields null.
            if (DtCommandId.FolderBackgroundColorChange.Equals(i_commandParameter.Id))
            {
                // フォルダ色付け設定
                result = this.canExecuteFolderColorSettingCommand(i_commandParameter);
            }
            else if (DtCommandId.EmphasisSelectedFiles.Equals(i_commandParameter.Id))
            {
                // ファイルを強調する
                result = this.canExecuteFilesSetEmphasisCommand(i_commandParameter);
            }
            else if (DtCommandId.CancelEmphasisSelectedFiles.Equals(i_commandParameter.Id))
            {
                // ファイルの強調を解除する
                result = this.canExecuteFilesCancelEmphasisCommand(i_commandParameter);
            }

            return result;
        }

        /// <summary>
        /// 指定したコマンドリストを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>指定したコマンドの実行を開始するリクエストの発行に成功した場合はtrue、失敗した場合はfalse、
        /// 管理対象外のコマンドが指定された場合はnull
        /// </returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Same pattern as CanExecute: null stays for an unmatched Id, and a matched Id gives
            // the bool returned by its execute method.
            bool? result = null;

            if (i_commandParameter == null)
            {
                // 管理対象外のコマンドが指定された場合はnullを戻す
                return null;
            }

            if (DtCommandId.FolderBackgroundColorChange.Equals(i_commandParameter.Id))
            {
                // フォルダ色付け設定
                result = this.executeFolderColorSettingCommand(i_commandParameter);
            }
            else if (DtCommandId.EmphasisSelectedFiles.Equals(i_commandParameter.Id))
            {
                // ファイルを強調する
                result = this.executeFilesSetEmphasisCommand(i_commandParameter);
            }
            else if (DtCommandId.CancelEmphasisSelectedFiles.Equals(i_commandParameter.Id))
            {
                // ファイルの強調を解除する
                result = this.executeFilesCancelEmphasisCommand(i_commandParameter);
            }

            return result;
        }

        /// <summary>
        /// ActionCommandを取得する
        /// </summary>
        /// <param name="i_actionCommandType">actionCommand種別</param>
        /// <param name="i_args">actionCommandに必要な引数群</param>
        /// <returns>actionCommand</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // Always null for every type. This manager's action commands are built inside its
            // execute methods, not handed out here.
            return null;
        }

        /// <summary>
        /// SubCommandManageを取得する
        /// </summary>
        /// <param name="i_subCommandManagerType">SubCommandManager種別</param>
        /// <returns>Subprocedure Manager</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // Always null: this manager has no sub-managers to return.
            return null;
        }

        /// <summary>
        /// フォルダ色付け設定が実行可能かどうかを判定する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行可能ならtrue、実行不能ならfalse</returns>
        private bool canExecuteFolderColorSettingCommand(CDtCommandParameter i_commandParameter)
        {
            // CanExecute and Execute both return before reaching here when the parameter is null.
            // Any null that still arrives goes to ValidateArgument, and what that does decides
            // what follows.
            if (i_commandParameter == null)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }

            // ファックス管理機能のtabが選択されている場合、実行しない
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                // Checked before the browser agent is looked up, so with the fax tab selected
                // nothing else is evaluated.
                return false;
            }

            IDtViewItemInfo fileFolderViewItem = null;
            CDtCabinet cabinet = null;

            // コマンド実行対象のブラウザのUIエージェントを取得する
            CDtUIAgent browserAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

            // ファイルリスト上で現在選択しているファイル一覧を取得
            var focusedFileItems = CDtCabinetGetListCommon.GetFileListFocusedItems(browserAgent);

            // In a search browser with no focused file-list items, the action is taking place on
            // the cabinet search target folder, so a color change is refused. This runs before the
            // pane checks.
            if (DtBrowserType.Search.Equals(browserAgent.Browser.Type) && focusedFileItems == null)
            {
                // 検索ブラウザ時、キャビネット検索対象フォルダ上でのアクションはフォルダ色の変更を許可しない
                return false;
            }

            // The pane decides where the folder comes from. In the file list exactly one item must
            // have focus, so two focused folders give false. In the navigation pane the selected
            // tree node is used. Any other pane leaves both variables null, and the type check
            // further down returns false.
            if (browserAgent.Browser.Status.CurrentPane.Equals(DtPaneType.FileList))
            {
                // フォーカスがファイルリスト上にある場合
                if (focusedFileItems == null || focusedFileItems.Count != 1)
                {
                    return false;
                }

                fileFolderViewItem = focusedFileItems[0];
                // The cabinet is the view item of the logical root above the file list. If either
                // link is missing, cabinet stays null and the cabinet check further down rejects
                // the command.
                if (browserAgent.Browser.Status.FileListData.ParentNode != null &&
                    browserAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode != null)
                {
                    cabinet = browserAgent.Browser.Status.FileListData.ParentNode.LogicalRootNode.ViewItem as CDtCabinet;
                }
            }
            else if (browserAgent.Browser.Status.CurrentPane.Equals(DtPaneType.Navigation))
            {
                // フォーカスがナビゲーションツリーにある場合、
                // フォーカス矩形がファイルリストタブ以外にあれば何もしない
                if (browserAgent.Browser.Status.SelectedNavigationTab != null)
                {
                    // Refuses only when a navigation tab is selected and it isn't the cabinet tab.
                    // With no selected tab the check passes through.
                    if (!DtTabId.CabinetTab.Equals(browserAgent.Browser.Status.SelectedNavigationTab.Id))
                    {
                        return false;
                    }
                }

                // 選択中のナビゲーションノードを取得する
                CDtTreeItemViewModel targetNode = browserAgent.Browser.Status.SelectedNavigationNode;

                if (targetNode == null)
                {
                    return false;
                }

                // Taken before the root check, but any return below discards it anyway.
                fileFolderViewItem = targetNode.ViewItem;
                if (targetNode.LogicalRootNode == null || targetNode.LogicalRootNode.ViewItem == null)
                {
                    return false;
                }

                cabinet = targetNode.LogicalRootNode.ViewItem as CDtCabinet;
            }

            // Accepts folders only. A file, or a null item, fails the is test.
            if (!(fileFolderViewItem is CDtFolderItemWrapper))
            {
                return false;
            }

            // All three must hold: a cabinet was found, folder color management is on for it, and
            // its folder color property can be specified.
            if (cabinet == null || !cabinet.FolderColorManagement || !cabinet.CanSpecifyFolderColorProperty)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// フォルダ色付け設定を実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行成功ならtrue、実行失敗ならfalse<p/>(事前条件エラーなどで処理が実行できない時はfalseを返すこと)</returns>
        private bool executeFolderColorSettingCommand(CDtCommandParameter i_commandParameter)
        {
            // Initialized to false so every early return both returns and logs false in the
            // finally block.
            bool result = false;
            try
            {
                // Logs entry under "TypeName.MethodName"; the matching end log in finally also
                // records the result.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                var agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);

                var runFrom = DtActionCommandRunFromType.FromMainWindow;
                // In a search browser, returns false when nothing is focused, mirroring the check
                // method. Otherwise the command is marked as coming from the search window. A main
                // browser keeps FromMainWindow.
                if (DtBrowserType.Search.Equals(agent.Browser.Type))
                {
                    // ファイルリスト上で現在選択しているファイル一覧を取得
                    var focusedFileItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
                    if (focusedFileItems == null)
                    {
                        return result;
                    }

                    // キャビネット検索対象フォルダ上からのフォルダ色の変更はボタンのみ可
                    runFrom = DtActionCommandRunFromType.FromSearchWindow;
                }

                CDtFolderItemWrapper realTimeCabinetFolder = null;

                // The full check runs again here, so a push happens only if the browser state
                // still passes at execute time, whatever CanExecute said earlier.
                if (!this.canExecuteFolderColorSettingCommand(i_commandParameter))
                {
                    return result;
                }

                // In the file list, the folder is taken from the parameter's TargetItems[0], not
                // from the focused item the check examined. The as cast yields null when that
                // first target is not a folder wrapper.
                if (agent.Browser.Status.CurrentPane.Equals(DtPaneType.FileList))
                {
                    // フォーカスがファイルリスト上にある場合
                    realTimeCabinetFolder = i_commandParameter.TargetItems[0] as CDtFolderItemWrapper;
                }
                else if (agent.Browser.Status.CurrentPane.Equals(DtPaneType.Navigation))
                {
                    // フォーカスがナビゲーションツリーにある場合
                    realTimeCabinetFolder = agent.Browser.Status.SelectedNavigationNode.ViewItem as CDtFolderItemWrapper;
                }

                // The file list's parent node is passed as the current cabinet whichever pane had
                // focus.
                var currentCabinet = agent.Browser.Status.FileListData.ParentNode;

                // フォルダ色付けコマンドを実行
                var folderColorSettingCommand = new CDtFolderColorCommand(LogicViewModel, i_commandParameter, currentCabinet, realTimeCabinetFolder) { ActionCommandRunFrom = runFrom };
                // The result reports whether the invoker accepted the command, not whether the
                // folder color was actually changed.
                result = LogicViewModel.ActionCommandInvoker.PushActionCommand(folderColorSettingCommand);

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// ファイルを強調するが実行可能かどうかを判定する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行可能ならtrue、実行不能ならfalse</returns>
        private bool canExecuteFilesSetEmphasisCommand(CDtCommandParameter i_commandParameter)
        {
            // Shares the same static check as cancelling emphasis, so both commands are enabled
            // and disabled together.
            return canSetOrCancelEmphasisFiles(LogicViewModel, i_commandParameter);
        }

        /// <summary>
        /// ファイルを強調するを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行成功ならtrue、実行失敗ならfalse<p/>(事前条件エラーなどで処理が実行できない時はfalseを返すこと)</returns>
        private bool executeFilesSetEmphasisCommand(CDtCommandParameter i_commandParameter)
        {
            // Stays false when nothing is pushed, and that false is what the finally block logs.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The public Execute already screens out null, so this guard matters only for
                // other callers.
                if (i_commandParameter == null)
                {
                    // パラメータがnullの場合には、ファイルを強調するを実行しない
                    return result;
                }

                // State comes from LogicViewModel.Agent directly, not from an agent resolved
                // through the parameter as in the folder-color path. Only null checks guard the
                // push; the eligibility rules in canSetOrCancelEmphasisFiles are not repeated
                // here.
                CDtTreeItemViewModel monitorNodeViewModel = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                var emphasisElements = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
                if (monitorNodeViewModel != null && emphasisElements != null)
                {
                    // モニター対象であれば、ファイルを強調するコマンドを実行
                    CDtSetEmphasisFilesCommand setEmphasisFilesCommand = new CDtSetEmphasisFilesCommand(LogicViewModel, i_commandParameter, monitorNodeViewModel, emphasisElements, true);
                    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(setEmphasisFilesCommand);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// ファイルを強調する／ファイルの強調を解除するが実行可能かどうかを判定する。
        /// </summary>
        /// <param name="i_logicViewModel">Logicクラス</param>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行可能ならtrue、実行不能ならfalse</returns>
        private static bool canSetOrCancelEmphasisFiles(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
        {
            // 編集モード確認
            if (CDtCabinetCheckCommon.IsEditMode(i_logicViewModel))
            {
                // Edit mode is checked first, before the fax-tab check and the try block.
                return false;
            }

            // ファックス管理機能のtabが選択されている場合、実行しない
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(i_logicViewModel, i_commandParameter))
            {
                // A selected fax library tab disables the menu, so the command is refused.
                return false;
            }

            // The monitor checks below can throw load, settings and I/O exceptions. Each catch
            // logs the exception and turns it into false instead of letting it propagate.
            try
            {
                // キャビネット（ブラウザのタイプ確認）
                if (!DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    // Only the main browser qualifies; a search browser always gets false.
                    return false;
                }

                // フォーカス矩形がファイルリストタブにあるか、も確認（ファイルをドラッグして選択中、ファイルのコピー処理でドラッグ中など）
                if (CDtCabinetCheckCommon.IsFileListViewFocusedAndSearchResultDisplay(i_logicViewModel, i_commandParameter.BrowserType))
                {
                    // キャビネット検索ファイルリスト上には強調を実行しない
                    return false;
                }

                // 選択中のファイルの取得
                var targetFiles = i_logicViewModel.Agent.Browser.Status.SelectedFileListItems;
                // A null or empty selection means there is nothing to emphasize.
                if (targetFiles == null || targetFiles.Count == 0)
                {
                    return false;
                }

                // ファイルのみが選択されていること
                foreach (var file in targetFiles)
                {
                    // One non-file item rejects the whole selection. For example, three files plus
                    // one folder give false.
                    if (!(file is CDtFileItemWrapper))
                    {
                        return false;
                    }
                }

                // モニター対象・モードチェック
                var monitorNode = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                // The selected navigation node serves as the monitor node and must exist.
                if (monitorNode == null)
                {
                    return false;
                }

                // The node's view item must implement IDtMonitorTargetViewItem, which the
                // monitoring check below needs.
                IDtMonitorTargetViewItem monitorTargetItem = monitorNode.ViewItem as IDtMonitorTargetViewItem;
                if (monitorTargetItem == null)
                {
                    return false;
                }

                // モニター／自動実行機能でモニター対象となっているかどうかのチェック
                if (!CDtCabinetCheckCommon.CanUploadTargetRootFolder(monitorNode))
                {
                    return false;
                }

                // モニター対象となっているかをチェック
                if (!CDtMonitorTargetCommon.IsEnabledMonitoringFolder(monitorNode.LogicalRootNode.ViewItem.Address, monitorTargetItem))
                {
                    return false;
                }
            }
            catch (CDtMonitorXmlLoadException monitorXmlLoadException)
            {
                // On an XML load failure the error is logged, and a message is shown on the
                // agent's owner window through Agent.Invoke. The command still reports false.
                CDtDefines.Logger.LogErrorException(monitorXmlLoadException);
                if (i_logicViewModel != null)
                {
                    // メッセージはスレッド変更して表示
                    CDtDocumentMonitorCommandManager.showMonitorXmlLoadErrorMessageDelegate delegateMethod = new CDtDocumentMonitorCommandManager.showMonitorXmlLoadErrorMessageDelegate(CDtDocumentMonitorCommandManager.showMonitorXmlLoadErrorMessage);
                    i_logicViewModel.Agent.Invoke(delegateMethod, i_logicViewModel.Agent.OwnerWindow, monitorXmlLoadException);
                }

                return false;
            }
            catch (CDtMonitorTargetSettingException monitorTargetSettingException)
            {
                // A settings failure is only logged; no message is shown.
                CDtDefines.Logger.LogErrorException(monitorTargetSettingException);
                return false;
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                // This catch must come before the IOException catch, because FileNotFoundException
                // derives from IOException and C# rejects a derived catch after its base. Both
                // only log.
                CDtDefines.Logger.LogErrorException(fileNotFoundException);
                return false;
            }
            catch (IOException ioException)
            {
                CDtDefines.Logger.LogErrorException(ioException);
                return false;
            }

            // Reached only after every check above has passed.
            return true;
        }

        /// <summary>
        /// ファイルの強調を解除するが実行可能かどうかを判定する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行可能ならtrue、実行不能ならfalse</returns>
        private bool canExecuteFilesCancelEmphasisCommand(CDtCommandParameter i_commandParameter)
        {
            // Same check as setting emphasis, so the set and cancel commands are always enabled
            // together.
            return canSetOrCancelEmphasisFiles(LogicViewModel, i_commandParameter);
        }

        /// <summary>
        /// ファイルの強調を解除するを実行する。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ<p/>(既に実行したコマンドの内容がプロパティ設定されている。)</param>
        /// <returns>実行成功ならtrue、実行失敗ならfalse<p/>(事前条件エラーなどで処理が実行できない時はfalseを返すこと)</returns>
        private bool executeFilesCancelEmphasisCommand(CDtCommandParameter i_commandParameter)
        {
            // Stays false unless the push happens and succeeds, and that value is what gets
            // logged.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Unreachable through the public Execute, which returns null for a null parameter
                // first.
                if (i_commandParameter == null)
                {
                    // パラメータがnullの場合には、ファイルの強調を解除するを実行しない
                    return result;
                }

                // Same null-only guard as the set path: the selected navigation node and the
                // selected items go straight to the command.
                CDtTreeItemViewModel monitorNodeViewModel = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                var emphasisElements = LogicViewModel.Agent.Browser.Status.SelectedFileListItems;
                if (monitorNodeViewModel != null && emphasisElements != null)
                {
                    // モニター対象であれば、ファイルの強調を解除するコマンドを実行
                    CDtSetEmphasisFilesCommand setEmphasisFilesCommand = new CDtSetEmphasisFilesCommand(LogicViewModel, i_commandParameter, monitorNodeViewModel, emphasisElements, false);
                    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(setEmphasisFilesCommand);
                }

                return result;
            }
            finally
            {
                // Logs the method name with the result, including false from the early null
                // return.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }


        #endregion
    }
}
