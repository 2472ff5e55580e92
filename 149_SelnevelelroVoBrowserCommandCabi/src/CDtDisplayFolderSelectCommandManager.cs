/*
 * Handles the address-bar, back/forward history, up-one-level and navigation-tree commands of the
 * browser's display-folder area. CanExecute and Execute compare the parameter's Id against
 * DtCommandId values and route each to one private check or action, and they return null for any
 * Id this class does not handle. Most action paths first normalize an address: they collapse
 * doubled underscores and append a trailing separator. They then pass it to addressExpand, which
 * resolves it through CDtLibraryManager and forwards the result to
 * CDtDisplayChangeCommandUtility.ExecuteAddressExpandByInternalOperation. Shared state lives in
 * LogicViewModel, which InitializeMember must set before any instance command runs, and in the
 * m_isAutoExpand flag, which hides the tier-limit message while drag-over auto-expansion runs.
 */
using System;
using System.ComponentModel;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 表示ブラウザ画面のディスプレイ・フォルダ部分のコマンドクラス
    /// </summary>
    public class CDtDisplayFolderSelectCommandManager : IDtCommandManager
    {
        /// <summary>ロジック状態を保持します</summary>
        public CDtLogicViewModel LogicViewModel { get; set; }


        /// <summary>
        /// Only this assembly can create an instance. The instance cannot run instance commands
        /// until InitializeMember supplies the logic view model.
        /// </summary>
        internal CDtDisplayFolderSelectCommandManager()
        {
        }


        /// <summary>メンバを初期化します</summary>
        /// <param name="i_logicViewModel">ロジック状態を保持するモデルビュー情報</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // The instance command paths read LogicViewModel without a null check, so this must
            // run before CanExecute or Execute reaches them.
            LogicViewModel = i_logicViewModel;
        }


        /// <summary>このコマンドを実行する必要があるか判定します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行決定、false：実行対象外、null：未知のID</returns>
        public Boolean? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // A null parameter gets null, which is the same answer as an unknown Id, so a caller
            // cannot tell the two cases apart.
            if (i_commandParameter == null)
            {
                return null;
            }

            // Only the address-reload check uses this string-typed view. For any other argument
            // type the cast gives null, and canExecuteAddressUpdateCommand then answers false.
            CDtCommandParameter<string> parameter = i_commandParameter as CDtCommandParameter<string>;

            // Stays null when the Id matches none of the branches below. A null result tells the
            // caller that this manager does not own the command.
            Boolean? f_result = null;

            // The Id is compared with each DtCommandId in turn and the first match decides. The
            // three address-move Ids share one branch.
            if (DtCommandId.AddressReload.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteAddressUpdateCommand(parameter);
            }
            else if ((DtCommandId.AddressMove.Equals(i_commandParameter.Id) || DtCommandId.AddressExpand.Equals(i_commandParameter.Id) || DtCommandId.AddressExpandForSystem.Equals(i_commandParameter.Id)))
            {
                // Move, expand and System-expand are always allowed here. Bad or unresolvable
                // addresses are dealt with inside executeAddressMoveCommand, which reports them by
                // message box instead of refusing the command.
                f_result = canExecuteAddressMoveCommand();
            }
            else if (DtCommandId.NavigationBack.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteAddressBackwardCommand();
            }
            else if (DtCommandId.NavigationForward.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteAddressForwardCommand();
            }
            else if (DtCommandId.NavigationUpHierarchy.Equals(i_commandParameter.Id))
            {
                // This is the only check that receives the raw parameter, because the fax-library
                // tab test inside it needs the parameter.
                f_result = canExecuteAddressUpperCommand(i_commandParameter);
            }
            else if (DtCommandId.ToggleAddressHistoryDropdown.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteAddressHistorySelectCommand();
            }
            else if (DtCommandId.SelectNavigationItem.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteNavigationNodeSelectedCommand();
            }
            else if (DtCommandId.Nav_Expand.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteNavigationNodeExpandedCommand();
            }
            else if (DtCommandId.Nav_Collapse.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteNavigationNodeCollapsedCommand();
            }
            else if (DtCommandId.Nav_AutoExpand.Equals(i_commandParameter.Id))
            {
                f_result = canExecuteNavigationNodeAutoExpandCommand();
            }

            // True or false comes from the matched check. Null means no branch matched.
            return f_result;
        }


        /// <summary>コマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行成功、false：実行失敗、null：未知のID</returns>
        public Boolean? Execute(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                return null;
            }

            // Each 'as' cast gives null when the parameter carries a different argument type. The
            // action methods that take these typed parameters return false on null, so a
            // mismatched parameter reports failure instead of throwing.
            CDtCommandParameter<CDtTreeItemViewModel> treeItemParameter = i_commandParameter as CDtCommandParameter<CDtTreeItemViewModel>;
            CDtCommandParameter<string> stringParameter = i_commandParameter as CDtCommandParameter<string>;
            CDtCommandParameter<CDtAutoExpandArgs> autoExpandParameter = i_commandParameter as CDtCommandParameter<CDtAutoExpandArgs>;

            Boolean? f_result = null;

            if (DtCommandId.AddressReload.Equals(i_commandParameter.Id))
            {
                f_result = executeAddressUpdateCommand(stringParameter);
            }
            else if ((DtCommandId.AddressMove.Equals(i_commandParameter.Id) || DtCommandId.AddressExpand.Equals(i_commandParameter.Id) || DtCommandId.AddressExpandForSystem.Equals(i_commandParameter.Id)))
            {
                // Passed untyped because executeAddressMoveCommand accepts either an Object[]
                // payload from the System path or a string typed into the address bar.
                f_result = executeAddressMoveCommand(i_commandParameter);
            }
            else if (DtCommandId.NavigationBack.Equals(i_commandParameter.Id))
            {
                f_result = executeAddressBackwardCommand(i_commandParameter);
            }
            else if (DtCommandId.NavigationForward.Equals(i_commandParameter.Id))
            {
                f_result = executeAddressForwardCommand(i_commandParameter);
            }
            else if (DtCommandId.NavigationUpHierarchy.Equals(i_commandParameter.Id))
            {
                f_result = executeAddressUpperCommand();
            }
            else if (DtCommandId.ToggleAddressHistoryDropdown.Equals(i_commandParameter.Id))
            {
                // Cast inline because only history selection carries a CDtAddressHistoryViewModel
                // argument.
                f_result = executeAddressHistorySelectCommand(i_commandParameter as CDtCommandParameter<CDtAddressHistoryViewModel>);
            }
            else if (DtCommandId.SelectNavigationItem.Equals(i_commandParameter.Id))
            {
                f_result = executeNavigationNodeSelectedCommand(i_commandParameter);
            }
            else if (DtCommandId.Nav_Expand.Equals(i_commandParameter.Id))
            {
                f_result = executeNavigationNodeExpandedCommand(treeItemParameter);
            }
            else if (DtCommandId.Nav_Collapse.Equals(i_commandParameter.Id))
            {
                f_result = executeNavigationNodeCollapsedCommand(treeItemParameter);
            }
            else if (DtCommandId.Nav_AutoExpand.Equals(i_commandParameter.Id))
            {
                f_result = executeNavigationNodeAutoExpandCommand(autoExpandParameter);
            }

            // Null when the Id matched no branch, in the same way as CanExecute.
            return f_result;
        }


        /// <summary>アクションコマンドを返却します</summary>
        /// <param name="i_actionCommandType">アクションコマンド種別</param>
        /// <param name="i_args">アクションコマンドが使用する追加情報</param>
        /// <returns>アクションコマンド</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // This manager supplies no action commands, so every request returns null.
            return null;
        }


        /// <summary>サブコマンドマネージャを返却します</summary>
        /// <param name="i_subCommandManagerType">サブコマンドマネージャ種別</param>
        /// <returns>サブコマンドマネージャ</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // This manager has no sub-managers, so every requested type gets null.
            IDtCommandManager f_subCommandManager = null;

            return f_subCommandManager;
        }


        /// <summary>アドレスバー更新コマンドを実行できるか判定します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean canExecuteAddressUpdateCommand(CDtCommandParameter<string> i_commandParameter)
        {
            // 展開中は実行禁止
            if (this.LogicViewModel.LogicStatus.IsAddressExpanding)
            {
                return false;
            }

            // An empty string passes this check. Only a missing parameter or a null address is
            // refused here. The later checks are about where the browser is and whether the
            // selected root is connected.
            if (i_commandParameter == null || i_commandParameter.Args == null)
            {
                return false;
            }

            // 検索画面おいて、外部アドレスバーを直接変更すると検索結果タブへ移行する為、変更させない
            if (DtTabId.SearchResult.Equals(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationTab.Id))
            {
                // Both conditions must hold. On the search-result tab the reload is refused only
                // while the file list is the current pane, so it still runs from the navigation
                // pane.
                if (DtPaneType.FileList.Equals(this.LogicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    return false;
                }
            }

            // 未接続時のアドレスバー更新を防ぐ
            CDtTreeItemViewModel f_selectedTreeViewItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

            // With no selected node, or a node without a RootNode, the else branch refuses the
            // reload. A root whose ViewItem does not implement IDtRootItemInfo counts as connected
            // and passes.
            if (f_selectedTreeViewItem != null && f_selectedTreeViewItem.RootNode != null)
            {
                IDtRootItemInfo root = f_selectedTreeViewItem.RootNode.ViewItem as IDtRootItemInfo;

                if (root != null && !root.IsConnected)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }


        /// <summary>アドレスバー更新コマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeAddressUpdateCommand(CDtCommandParameter<string> i_commandParameter)
        {
            // The try/finally pairs the start and end log entries, so each early return below is
            // still logged as the end of the method.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                if (i_commandParameter == null)
                {
                    // Returns before IsAddressUpdate is touched, so a null parameter leaves the
                    // update state unchanged.
                    return false;
                }

                // アドレス更新中状態にする
                this.LogicViewModel.LogicStatus.IsAddressUpdate = true;

                // Starting value only. It is replaced below by either the checked history entry or
                // the parameter text.
                String f_address = i_commandParameter.Args;
                String f_rootAddress = String.Empty;

                // ナビゲーションツリーで選択している筐体
                CDtTreeItemViewModel f_nowSelectNavigationCabinetNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // 履歴の再読み込み取得
                CDtAddressHistoryViewModel f_reloadHistoryItem = this.getReloadHistoryItem();

                // アドレスを格納
                if (f_reloadHistoryItem != null)
                {
                    // A checked history entry takes priority over the typed text. Its Header, with
                    // each '__' collapsed to '_', becomes the address, and the entry's stored
                    // RootAddress becomes the root. For example, a Header of 'lib__docs' becomes
                    // 'lib_docs'.
                    f_address = f_reloadHistoryItem.Header.Replace("__", "_");
                    f_rootAddress = f_reloadHistoryItem.RootAddress;
                }
                else
                {
                    // With no checked history entry, the parameter text is the address and the
                    // root comes from the selected node's root item.
                    f_address = i_commandParameter.Args;
                    // FAXライブラリ差は、違う場合があるのでアドレスバーから取る。
                    if (this.LogicViewModel.LogicStatus.IsAddressUpdate == false)
                    {
                        String f_addressBarAddress = this.LogicViewModel.Agent.Browser.Status.CurrentAddress;
                        if (CDtBrowserCheckUtility.IsFaxLibraryName(f_addressBarAddress))
                        {
                            f_address = f_addressBarAddress;
                        }
                    }
                    if (f_nowSelectNavigationCabinetNode != null)
                    {
                        // The root stays empty when no node is selected. addressExpand then falls
                        // back to the library's own LibraryRootPath whenever the library lookup
                        // succeeds.
                        f_rootAddress = f_nowSelectNavigationCabinetNode.RootNode.ViewItem.Address;
                    }
                }

                // ノードの更新
                CDtDisplayChangeCommandUtility.SetLogOnUserName(f_nowSelectNavigationCabinetNode, this.LogicViewModel);

                // 編集対象アドレスの末尾に¥が無い場合で且つ、チェックアウトフォルダでない場合
                if (!CDtBrowserPathUtility.EndsWithSeparator(f_address)
                    && !CDtBrowserCheckUtility.IsCheckoutFolderName(f_address)
                    && !CDtBrowserCheckUtility.IsWorkingFolderName(f_address)
                    && !CDtBrowserCheckUtility.IsFaxLibraryName(f_address)
                    && !string.IsNullOrWhiteSpace(f_address))
                {
                    // パスの末尾に¥マークを付与
                    f_address = CDtBrowserPathUtility.ConcatSeparator(f_address);
                }

                // ナビゲーションまたはファイルリストのいずれでもフォーカスが無い状態ではEnterキーの動作はフォーカスの取得と同様になる。
                // その為、アドレスが入力されていない場合はドメイン、Web、ライブラリ一覧を表示させるように修正した。
                if (string.IsNullOrEmpty(f_address))
                {
                    // Only a null or empty address stops here. An address of spaces only skipped
                    // the separator step above through the IsNullOrWhiteSpace test, but it is not
                    // empty, so it goes on to addressExpand.
                    this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                    return true;
                } 
                else
                {
                    // A fax-library address needs a fax library selected in the navigation pane.
                    // Without one the update is dropped, the state is reset, and the command still
                    // reports success.
                    if (CDtBrowserCheckUtility.IsFaxLibraryName(f_address)
                        && CDtCabinetCommandUtility.GetNavigarionPaneSelectedFaxLibrary(LogicViewModel) == null)
                    {
                        this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                        return true;
                    }
                    // Passing true as the last argument means addressExpand forwards the root
                    // address without checking it against the navigation tree's root nodes.
                    addressExpand(LogicViewModel, i_commandParameter, f_address, f_rootAddress, false, true);

                    // リネーム中はファイルリストの状態をクリアさせない
                    if (!this.LogicViewModel.Agent.Browser.Status.IsRenaming)
                    {
                        // 全て選択を解除する
                        CDtLogicViewModelUtility.UnselectAllFileList(this.LogicViewModel.Agent.Browser);
                        // Runs only together with the deselection above, so a rename in progress
                        // keeps both its selection and its scroll position.
                        this.LogicViewModel.Agent.FileListHelper.ScrollToHome();
                    }
                    if (DtBrowserType.Search.Equals(this.LogicViewModel.Agent.Browser.Type))
                    {
                        // Hot folders are refreshed only when the browser is of the search type.
                        this.LogicViewModel.HotFolderController.UpdateHotFolder();
                    }
                    return true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>再読み込みの履歴アイテムを取得する</summary>
        /// <returns>履歴アイテム</returns>
        private CDtAddressHistoryViewModel getReloadHistoryItem()
        {
            // Returns the first history entry whose IsChecked is true. It returns null when
            // history selection is not allowed (the address helper reports none, or a fax library
            // is active) or when no entry is checked.
            if (this.canSelectHistory())
            {
                foreach (CDtAddressHistoryViewModel f_history in this.LogicViewModel.Agent.Browser.Status.AddressHistories)
                {
                    if (f_history.IsChecked == true)
                    {
                        return f_history;
                    }
                }
            }

            return null;
        }


        /// <summary>アドレス移動コマンドを実行できるか判定します</summary>
        /// <returns>true：実行する、false：実行しない</returns>
        /// <remarks>
        /// 2010/07/04 Selnevel.elroVo.Browser.ViewModel.Logic.CDtCabinetReload.IsExecuteBeforeSelectionNodeSelected()
        /// より移動
        /// </remarks>
        private static Boolean canExecuteAddressMoveCommand()
        {
            // Always allows the move. Validation happens while executing, where each failure is
            // shown to the user and the command still returns true.
            return true;
        }


        /// <summary>アドレス移動コマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeAddressMoveCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                if (i_commandParameter == null)
                {
                    return false;
                }

                // Null when the parameter carries an Object[] or any other payload. The System
                // path just below handles the Object[] form first.
                CDtCommandParameter<string> stringParameter = i_commandParameter as CDtCommandParameter<string>;

                // SystemとSystem2で差異があるため別途処理を入れた
                if (this.executeAddressExpandForSystem(i_commandParameter))
                {
                    // A System payload is fully handled by that call, including a malformed triple
                    // that is ignored, so none of the string handling below runs for it.
                    return true;
                }

                // アドレスバーの内容を確認しアドレスを展開する
                if (stringParameter == null || stringParameter.Args == null)
                {
                    // A parameter with no string address is accepted as a successful no-op.
                    return true;
                }

                // Marks this as a move (false) rather than a reload (true). Every early exit below
                // puts the state back to null before returning.
                this.LogicViewModel.LogicStatus.IsAddressUpdate = false;
                this.LogicViewModel.Agent.AddressHelper.CanInputHistoryAdd = true;

                String f_addressBarAddress = stringParameter.Args;
                String f_expandAddress = String.Empty;

                // ナビゲーションツリーで選択している筐体
                CDtTreeItemViewModel f_nowSelectNavigationCabinetNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // アドレスを格納
                f_expandAddress = f_addressBarAddress;

                // ルート判定し取得する
                CDtTreeItemViewModel f_rootItem = null;
                try
                {
                    // Fax-library addresses skip the root lookup and leave f_rootItem null. The
                    // not-found check further down excludes fax names for the same reason.
                    if (!CDtBrowserCheckUtility.IsFaxLibraryName(f_expandAddress))
                    {
                        // Lookup failures are caught below. Each catch shows a message, calls
                        // FailureCaseAddressBarHistoryItem, resets IsAddressUpdate to null and
                        // returns true, so a failed lookup does not appear as a failed command.
                        f_rootItem = CDtCabinetGetListCommon.GetRootFolderTreeItem(f_expandAddress, this.LogicViewModel, true);
                    }
                }
                catch (CDtLibraryNotFoundException e)
                {
                    CDtDefines.Logger.LogErrorException(e);

                    // Return code 0 uses the fixed error-code property '001'. Any other code looks
                    // up the property keyed by the code itself.
                    if (e._ReturnCode.Equals(0))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            this.LogicViewModel.Agent.OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData("MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                    }
                    else
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            this.LogicViewModel.Agent.OwnerWindow,
                            CDtBrowserMessageBoxHelper.GetMessageData("MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode)));
                    }

                    // Called after the message in every failure branch of this method. The update
                    // state is reset only after this call.
                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(this.LogicViewModel);

                    this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                    return true;
                }
                catch (CDtLibraryResolveTimeoutException te)
                {
                    CDtDefines.Logger.LogErrorException(te);

                    // A resolve timeout has its own message id and error-code property, separate
                    // from not-found.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this.LogicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_ADR_0006",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("011")));

                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(this.LogicViewModel);

                    this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                    return true;
                }
                catch (CIwException e)
                {
                    // Catches any other CIwException from the lookup, after the two more specific
                    // library catches, and shows a general message.
                    CDtDefines.Logger.LogErrorException(e);

                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this.LogicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("021")));

                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(this.LogicViewModel);

                    this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                    return true;
                }

                // There are three outcomes. If the resolved root is the node already selected
                // (compared ignoring case), only its display is refreshed and expansion goes on.
                // If no root was found for a non-empty, non-fax address, that is reported as an
                // error. If a different root was found, the code falls through to expansion.
                if (f_nowSelectNavigationCabinetNode != null && f_rootItem != null
                    && f_nowSelectNavigationCabinetNode.ViewItem.EqualsLocation(f_rootItem.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                {
                    //その場合、ノード表現更新
                    CDtDisplayChangeCommandUtility.SetLogOnUserName(f_nowSelectNavigationCabinetNode, this.LogicViewModel);
                }
                // アドレスバーに入力されたアドレスに該当するライブラリが存在しない場合
                else if (f_rootItem == null && !String.IsNullOrEmpty(f_addressBarAddress)
                    && !CDtBrowserCheckUtility.IsFaxLibraryName(f_expandAddress))
                {
                    // The message id is shared with the not-found exception above, but with its
                    // own error-code property '031'.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(
                        this.LogicViewModel.Agent.OwnerWindow,
                        CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_ADR_0005",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("031")));

                    CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(this.LogicViewModel);

                    this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                    return true;
                }

                // ナビゲーションツリーが未選択のままだった場合を考慮
                if (String.IsNullOrEmpty(f_expandAddress))
                {
                    // Reached with an empty address only when the address-bar text itself was
                    // empty, because a non-empty address with no root was handled in the branch
                    // above.
                    this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                    return true;
                }

                if (CDtBrowserCheckUtility.IsFaxLibraryName(f_expandAddress)
                    && CDtCabinetCommandUtility.GetNavigarionPaneSelectedFaxLibrary(LogicViewModel) == null)
                {
                    // The same fax-library rule as the reload path: no fax library selected in the
                    // navigation pane means no expansion, but success is still returned.
                    this.LogicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                    return true;
                }
                // ルートアドレスに、選択ノード表現から取得した筐体アドレス以外をルートアドレスとして設定されないように、ルートアドレスを渡さない。
                addressExpand(this.LogicViewModel, i_commandParameter, f_expandAddress, String.Empty, false, true);

                // リネーム中はファイルリストの状態をクリアさせない
                if (!this.LogicViewModel.Agent.Browser.Status.IsRenaming)
                {
                    // 全て選択を解除する
                    CDtLogicViewModelUtility.UnselectAllFileList(this.LogicViewModel.Agent.Browser);
                    // Like the reload path, clearing the selection and scrolling to the top happen
                    // only when no rename is running.
                    this.LogicViewModel.Agent.FileListHelper.ScrollToHome();
                }
                if (DtBrowserType.Search.Equals(this.LogicViewModel.Agent.Browser.Type))
                {
                    this.LogicViewModel.HotFolderController.UpdateHotFolder();
                }
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>戻るコマンドを実行できるか判定します</summary>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean canExecuteAddressBackwardCommand()
        {
            // 展開中は実行禁止
            if (this.LogicViewModel.LogicStatus.IsAddressExpanding)
            {
                // While an address expansion is running, Back is refused before the history is
                // looked at.
                return false;
            }

            // Whether an older entry exists is decided by canBackwardHistory, which also refuses
            // Back while a fax library is active.
            return this.canBackwardHistory();
        }


        /// <summary>戻るコマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeAddressBackwardCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // ナビゲーションツリーペインのタブを選択状態にする
                CDtLogicViewModelUtility.SelectNavigationTreeViewTab(this.LogicViewModel, true, DtTabId.CabinetTab);

                CDtAddressHistoryViewModel f_selectedHistory = null;

                // Scans for the checked entry and targets the entry after it (i+1). Index 0 is the
                // forward end of the list, as the Forward check on entry 0 shows. With three
                // entries and entry 1 checked, Back targets entry 2.
                for (Int32 i = 0; i < this.LogicViewModel.Agent.Browser.Status.AddressHistories.Count; i++)
                {
                    f_selectedHistory = this.LogicViewModel.Agent.Browser.Status.AddressHistories[i];

                    if (f_selectedHistory.IsChecked == true)
                    {
                        if (i + 1 >= this.LogicViewModel.Agent.Browser.Status.AddressHistories.Count)
                        {
                            // The checked entry is already the last one, so there is nothing
                            // older. Success is reported without navigating.
                            return true;
                        }

                        f_selectedHistory = this.LogicViewModel.Agent.Browser.Status.AddressHistories[i + 1];
                        break;
                    }
                }

                if (f_selectedHistory == null)
                {
                    // Null only for an empty history list. If no entry is checked, the loop leaves
                    // the last entry in f_selectedHistory, and that entry becomes the target.
                    return true;
                }

                // CanHistoryAdd is cleared before addressExpand runs. Forward and history
                // selection use the same order.
                this.LogicViewModel.Agent.AddressHelper.CanHistoryAdd = false;

                String f_targetAddress = f_selectedHistory.Address;
                // Stored addresses have doubled underscores collapsed before use. The separator
                // rule that follows, unlike the reload path, does not exempt fax-library names.
                f_targetAddress = f_targetAddress.Replace("__", "_");

                // #CSDMS00000138 アドレス末尾に¥が無い場合で且つ、チェックアウトフォルダでない場合
                if (!CDtBrowserPathUtility.EndsWithSeparator(f_targetAddress)
                    && !CDtBrowserCheckUtility.IsCheckoutFolderName(f_targetAddress)
                    && !CDtBrowserCheckUtility.IsWorkingFolderName(f_targetAddress))
                {
                    // パスの末尾に¥マークを付与
                    f_targetAddress = CDtBrowserPathUtility.ConcatSeparator(f_targetAddress);
                }

                // Uses the root address saved with the history entry. The file list becomes the
                // current pane only after the expansion call returns.
                addressExpand(this.LogicViewModel, i_commandParameter, f_targetAddress, f_selectedHistory.RootAddress, false, true);
                CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>進むコマンドを実行できるか判定します</summary>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean canExecuteAddressForwardCommand()
        {
            // 展開中は実行禁止
            if (this.LogicViewModel.LogicStatus.IsAddressExpanding)
            {
                return false;
            }

            // Mirrors the Back check: canForwardHisotry refuses when entry 0 is already checked or
            // a fax library is active.
            return this.canForwardHisotry();
        }


        /// <summary>進むコマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeAddressForwardCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // ナビゲーションツリーペインのタブを選択状態にする
                CDtLogicViewModelUtility.SelectNavigationTreeViewTab(this.LogicViewModel, true, DtTabId.CabinetTab);

                CDtAddressHistoryViewModel f_selectedHistory = null;

                // Mirror of the backward scan, toward index 0. With entry 1 checked, Forward
                // targets entry 0.
                for (Int32 i = 0; i < this.LogicViewModel.Agent.Browser.Status.AddressHistories.Count; i++)
                {
                    f_selectedHistory = this.LogicViewModel.Agent.Browser.Status.AddressHistories[i];

                    if (f_selectedHistory.IsChecked == true)
                    {
                        if (i - 1 < 0)
                        {
                            // Entry 0 is already checked, so there is no newer entry. Success is
                            // reported without navigating.
                            return true;
                        }

                        f_selectedHistory = this.LogicViewModel.Agent.Browser.Status.AddressHistories[i - 1];
                        break;
                    }
                }

                if (f_selectedHistory == null)
                {
                    // As for Back, when no entry is checked the last entry is the target. Null
                    // occurs only when the list is empty.
                    return true;
                }

                this.LogicViewModel.Agent.AddressHelper.CanHistoryAdd = false;

                String f_targetAddress = f_selectedHistory.Address;
                f_targetAddress = f_targetAddress.Replace("__", "_");

                // #CSDMS00000138 アドレス末尾に¥が無い場合で且つ、チェックアウトフォルダでない場合
                if (!CDtBrowserPathUtility.EndsWithSeparator(f_targetAddress)
                    && !CDtBrowserCheckUtility.IsCheckoutFolderName(f_targetAddress)
                    && !CDtBrowserCheckUtility.IsWorkingFolderName(f_targetAddress))
                {
                    // パスの末尾に¥マークを付与
                    f_targetAddress = CDtBrowserPathUtility.ConcatSeparator(f_targetAddress);
                }

                // The history entry's saved root is passed with i_isException true, so
                // addressExpand does not check it against the tree.
                addressExpand(this.LogicViewModel, i_commandParameter, f_targetAddress, f_selectedHistory.RootAddress, false, true);
                CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>上へコマンドを実行できるか判定します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        /// <remarks>
        /// 2010/07/04 Selnevel.elroVo.Browser.ViewModel.Logic.CDtCabinetReload.IsExecuteBeforeSelectionNodeSelected()
        /// より移動
        /// </remarks>
        private Boolean canExecuteAddressUpperCommand(CDtCommandParameter i_commandParameter)
        {
            // Refused first when CDtFaxLibraryCommon reports the menu disabled for the fax-library
            // tab. Otherwise the selected node's type and parent decide.
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }
            // The check reads the node selected now, not a node carried in the parameter.
            return canUpperHierarchicalMove(this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode);
        }


        /// <summary>上へコマンドを実行します</summary>
        /// <returns>true：実行する、false：実行しない</returns>  	
        private Boolean executeAddressUpperCommand()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // ナビゲーションツリーペインのタブを選択状態にする
                CDtLogicViewModelUtility.SelectNavigationTreeViewTab(this.LogicViewModel, true, DtTabId.CabinetTab);

                // Moves up only by replacing the selected navigation node with its parent. Nothing
                // here loads the parent's contents directly.
                this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ParentNode;
                CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>アドレス履歴選択コマンドを実行できるか判定します</summary>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean canExecuteAddressHistorySelectCommand()
        {
            // Same rule as the reload's history lookup: the address helper reports selectable
            // history and no fax library is active.
            return this.canSelectHistory();
        }


        /// <summary>アドレス履歴選択コマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeAddressHistorySelectCommand(CDtCommandParameter<CDtAddressHistoryViewModel> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                if (i_commandParameter == null)
                {
                    return false;
                }

                // The entry to open comes from the parameter, not from whichever history item is
                // checked.
                CDtAddressHistoryViewModel f_selectedHistory = i_commandParameter.Args;

                if (f_selectedHistory == null)
                {
                    return false;
                }

                // CanHistoryAdd is cleared before expanding, as in Back and Forward.
                this.LogicViewModel.Agent.AddressHelper.CanHistoryAdd = false;

                String f_targetAddress = f_selectedHistory.Address;
                f_targetAddress = f_targetAddress.Replace("__", "_");

                // #CSDMS00000138 アドレス末尾に¥が無い場合で且つ、チェックアウトフォルダでない場合
                if (!CDtBrowserPathUtility.EndsWithSeparator(f_targetAddress)
                    && !CDtBrowserCheckUtility.IsCheckoutFolderName(f_targetAddress)
                    && !CDtBrowserCheckUtility.IsWorkingFolderName(f_targetAddress))
                {
                    // パスの末尾に¥マークを付与
                    f_targetAddress = CDtBrowserPathUtility.ConcatSeparator(f_targetAddress);
                }

                // Unlike Back and Forward, this calls ExecuteAddressExpandByInternalOperation
                // directly and skips addressExpand's library resolution. The stored address, once
                // normalized above, and its root are passed on without a lookup.
                CDtDisplayChangeCommandUtility.ExecuteAddressExpandByInternalOperation(this.LogicViewModel, i_commandParameter, f_targetAddress, f_selectedHistory.RootAddress, false);
                CDtLogicViewModelUtility.SetCurrentPane(this.LogicViewModel.Agent, DtPaneType.FileList);
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>ナビゲーションノードの選択時のコマンドを実行できるか判定します</summary>
        /// <returns>true：実行する、false：実行しない</returns>
        /// <remarks>
        /// 2010/07/04 Selnevel.elroVo.Browser.ViewModel.Logic.CDtCabinetReload.IsExecuteSelectionNodeSelected()
        /// より移動
        /// </remarks>
        private static Boolean canExecuteNavigationNodeSelectedCommand()
        {
            // Always allowed. What happens on selection is decided by the item's type in the
            // method below.
            return true;
        }


        /// <summary>ナビゲーションノードの選択時のコマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeNavigationNodeSelectedCommand(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // 選択されたノードのデータコンテキストを取得する
                CDtTreeItemViewModel f_targetRootNode = null;
                // When CallingId is NoCommand, the node already selected in the status is used.
                // Otherwise the node must come in the parameter, and a different argument type
                // leaves it null.
                if (!DtCommandId.NoCommand.Equals(i_commandParameter.CallingId))
                {
                    CDtCommandParameter<CDtTreeItemViewModel> treeItemParameter = i_commandParameter as CDtCommandParameter<CDtTreeItemViewModel>;

                    if (treeItemParameter != null)
                    {
                        f_targetRootNode = treeItemParameter.Args;
                    }
                }
                else
                {
                    f_targetRootNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                }

                if (f_targetRootNode != null)
                {
                    // The fax test uses 'as', so subclasses of CDtCabinet qualify. The other tests
                    // compare exact runtime types with typeof, so a subclass of any listed type
                    // matches none of them and gets no handling.
                    CDtCabinet f_targetCabinetData = f_targetRootNode.ViewItem as CDtCabinet;
                    Type f_itemType = f_targetRootNode.ViewItem.GetType();

                    if ((f_targetCabinetData != null && f_targetCabinetData.IsFaxLibrary) || typeof(CDtSearchItemWrapper).Equals(f_itemType))
                    {
                        // Fax libraries and search items go to the fax selection path, and the
                        // filter count is refreshed afterwards.
                        CDtDisplayChangeCommandUtility.SelectedNavigationNodeFax(i_commandParameter, false, this.LogicViewModel);
                        CDtDisplayChangeCommandUtility.UpdateSelectedFilterCount(this.LogicViewModel);
                    }
                    else if (typeof(CDtUnconfirmedRootItemInfo).Equals(f_itemType))
                    {
                        // 未確認選択

                        this.unconfirmedSelected(i_commandParameter);
                    }
                    else if (typeof(CDtCabinet).Equals(f_itemType)
                             || typeof(CDtFolderItemWrapper).Equals(f_itemType)
                             || typeof(CDtSite).Equals(f_itemType)
                             || typeof(CDtRecycleBin).Equals(f_itemType)
                             || typeof(CDtCheckoutFolder).Equals(f_itemType)
                             || typeof(CDtWorkingFolder).Equals(f_itemType)
                             || typeof(CDtCategory).Equals(f_itemType)
                             || typeof(CDtCategorySearchItemWrapper).Equals(f_itemType)
                             || typeof(CDtCategoryRecycleBin).Equals(f_itemType)
                             )
                    {
                        // All the ordinary container types share the common selection path. Any
                        // item type not listed falls through without action.
                        CDtDisplayChangeCommandUtility.SelectedNavigationNodeCommon(i_commandParameter, false, this.LogicViewModel);
                    }
                }

                // スキャン問合せ管理クラスを生成している場合
                if (this.LogicViewModel.IsExistenceOfViewMonitorManager)
                {
                    // Runs on every call, even when no node was found above, and clears the
                    // monitor entry for the previously selected node.
                    this.LogicViewModel.ViewMonitorManager.Clear(this.LogicViewModel.Agent.Browser.Status.BeforeSelectedNavigationNode);

                }
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Handles selection of an unconfirmed root. It resets the file list items, the column
        /// config, the cached sub-site library data and the property pane, and refreshes the search
        /// location. It then either continues with selection or connection, or warns that the
        /// item's plug-in was missing.
        /// </summary>
        private void unconfirmedSelected(CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Reads the node selected in the status rather than the parameter, so it acts on
                // whatever is selected when it runs.
                CDtTreeItemViewModel selectedNavigationNode = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                if (selectedNavigationNode == null)
                {
                    return;
                }

                if (selectedNavigationNode != null)
                {
                    // データを初期化する
                    this.LogicViewModel.Agent.FileListHelper.ClearFileListItems();
                    this.LogicViewModel.Agent.Browser.Status.FileListData.ColumnConfig = null;
                    selectedNavigationNode.CacheItems.UpdateSubSiteLibraryInfos(null, null);
                    this.LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                    // 検索ルートアドレスの再描画を呼び出し
                    CDtSearchManagerCommon.UpdateSearchLocationInvalid(this.LogicViewModel);

                    // 接続コマンドの実行ができるか判定する
                    if (CDtCabinetCommandUtility.CanExecuteCabinetConnectDisconnectCommand(this.LogicViewModel, i_commandParameter, true))
                    {
                        // Inside the branch where connecting is allowed, a view item that is not
                        // an IDtRootItemInfo ends the handling without connecting.
                        IDtRootItemInfo rootItemInfo = selectedNavigationNode.ViewItem as IDtRootItemInfo;
                        if (rootItemInfo == null)
                        {
                            return;
                        }

                        // Cabinet and site items go straight to the common selection path. Every
                        // other root type gets a CDtCabinetConnectCommand queued through
                        // PushActionCommand instead of connecting here.
                        if (rootItemInfo is CDtCabinet || rootItemInfo is CDtSite)
                        {
                            CDtDisplayChangeCommandUtility.SelectedNavigationNodeCommon(i_commandParameter, false, this.LogicViewModel);
                        }
                        else
                        {
                            CDtCabinetConnectCommand f_cabinetConnectCommand = new CDtCabinetConnectCommand(this.LogicViewModel, i_commandParameter, selectedNavigationNode);
                            this.LogicViewModel.ActionCommandInvoker.PushActionCommand(f_cabinetConnectCommand);
                        }
                    }
                    else
                    {
                        // When connecting is not allowed, the only feedback is a warning for an
                        // unconfirmed item whose plug-in was missing when its connection manager
                        // or protocol handler was created. The message uses the item's own return
                        // code.
                        CDtUnconfirmedRootItemInfo unconfirmedItem = selectedNavigationNode.ViewItem as CDtUnconfirmedRootItemInfo;
                        if (unconfirmedItem != null)
                        {
                            // メニュー非表示状態の場合メッセージ出してフォーカス処理中断
                            // ExportManager、HotFolderの有効無効切替については
                            // 介さないので、unconfirmedItem.IsExportEnableとunconfirmedItem.IsHotFolderEnableを
                            // 参照する必要はないと判断した

                            if (unconfirmedItem.IsPluginNotFoundAtConnectionManagerCreate || unconfirmedItem.IsPluginNotFoundAtProtocolHandlerCreate)
                            {
                                // プラグインの接続情報がなくメニューを非表示の場合警告を上げる

                                CDtBrowserMessageBoxHelper.ShowMessageBox(
                                    this.LogicViewModel.Agent.OwnerWindow,
                                    CDtMessageDataCommon.CreateBrowserMessageData(
                                    null,
                                    "MG_FLV_0163",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty(unconfirmedItem.PlugInNotFountExceptionRetrunCode)));
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>
        /// ナビゲーションノードの展開時のコマンドを実行できるか判定します
        /// </summary>
        /// <returns>
        /// true：実行する、false：実行しない
        /// </returns>
        /// <remarks>
        /// 2010/07/04: Selnevel.elroVo.Browser.ViewModel.Logic.CDtCabinetReload.IsExecuteSelectionNodeExpanded()
        /// より移動
        /// </remarks> 
        private static Boolean canExecuteNavigationNodeExpandedCommand()
        {
            // Always allowed. Special folders, search items and the tier limit are handled in the
            // method below.
            return true;
        }

        // 展開の制限値を越えた時にメッセージを表示するか ※ true:しない、false:する
        private Boolean m_isAutoExpand;

        /// <summary>
        /// ナビゲーションノードの展開時のコマンドを実行します
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        /// true：実行する、false：実行しない
        /// </returns>
        private Boolean executeNavigationNodeExpandedCommand(CDtCommandParameter<CDtTreeItemViewModel> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Returns false for a missing parameter or tree item. Checkout folders, recycle
                // bins and working folders then return true at once, with no list retrieval and no
                // tier check.
                if (i_commandParameter == null || i_commandParameter.Args == null)
                {
                    return false;
                }

                // 展開ノードのデータコンテキストを取得する
                CDtTreeItemViewModel f_expandTreeItem = i_commandParameter.Args;
                IDtViewItemInfo f_expandViewItem = i_commandParameter.Args.ViewItem;

                if (f_expandViewItem is CDtCheckoutFolder || f_expandViewItem is CDtRecycleBin || f_expandViewItem is CDtWorkingFolder)
                {
                    return true;
                }

                // Unconfirmed roots skip both the search handling and the tier limit.
                if (!(f_expandViewItem is CDtUnconfirmedRootItemInfo))
                {
                    CDtSearchItemWrapper f_searchItemWrapper = f_expandViewItem as CDtSearchItemWrapper;
                    if (f_searchItemWrapper != null)
                    {
                        // There are three cases for a search item. A node that is not selected, or
                        // whose list has not been fetched, gets its list fetched. A selected node
                        // with a filter that is flagged to refetch on expand updates the main
                        // window and then the file list. Otherwise the node is collapsed again
                        // when its logical root is a disconnected cabinet.
                        if (!f_expandTreeItem.IsSelected || !f_searchItemWrapper.IsExecuteListGet)
                        {
                            // 検索結果リストを取得
                            CDtDisplayChangeCommandUtility.getSearchItemList(i_commandParameter, f_expandTreeItem, this.LogicViewModel);
                        }
                        else if (f_searchItemWrapper.IsFilter && f_searchItemWrapper.IsExecuteGetListOnExpand)
                        {
                            // 選択している場合にはメインウィンドウの状態を更新する
                            CDtDisplayChangeCommandUtility.UpdateMainWindow(this.LogicViewModel, f_expandTreeItem);
                            // フィルターがかかっている場合
                            // ファイルリストアイテム更新
                            CDtDisplayChangeCommandUtility.UpdateItemList(i_commandParameter, f_expandTreeItem, false, this.LogicViewModel);
                        }
                        else
                        {
                            // 未接続時は再描画しない
                            if (f_expandTreeItem.LogicalRootNode != null && f_expandTreeItem.LogicalRootNode.ViewItem != null)
                            {
                                CDtCabinet f_cabinet = f_expandTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                                if (f_cabinet != null && !f_cabinet.IsConnected)
                                {
                                    f_expandTreeItem.IsExpanded = false;
                                }
                            }
                        }

                        // The refetch-on-expand flag is one-shot: it is cleared after every
                        // expansion of a search item, whichever case ran.
                        f_searchItemWrapper.IsExecuteGetListOnExpand = false;
                    }

                    // 展開数が制限値を超えたらメッセージを表示する
                    if (f_expandTreeItem.TierCount + 1 > f_expandTreeItem.MaxTierCount)
                    {
                        // Tier limit: a node may stay expanded only while TierCount + 1 does not
                        // exceed MaxTierCount. With MaxTierCount 5, a node at tier 4 stays open (5
                        // > 5 is false), but one at tier 5 is collapsed here (6 > 5).
                        f_expandTreeItem.IsExpanded = false;
                        if (!m_isAutoExpand) // 自動展開での制限値を超えはメッセージを出さない
                        {
                            // The message carries the limit value and the text of error-code
                            // property '041'.
                            String f_Commnull = CDtBrowserErrorCodeManager.Instance.GetProperty("041");
                            CDtMessageData f_messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_FLV_0107", f_expandTreeItem.MaxTierCount, f_Commnull);
                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                                this.LogicViewModel.Agent.OwnerWindow, f_messageData);
                        }                        
                    }
                }

                // True even when the node was collapsed for exceeding the limit.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>ナビゲーションノードの折りたたみ時のコマンドを実行できるか判定します</summary>
        /// <returns>true：実行する、false：実行しない</returns>
        private static Boolean canExecuteNavigationNodeCollapsedCommand()
        {
            return true;
        }


        /// <summary>ナビゲーションノードの折りたたみ時のコマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private static Boolean executeNavigationNodeCollapsedCommand(CDtCommandParameter<CDtTreeItemViewModel> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                        "CDtDisplayChangeCommandUtility." +
                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                        null);

                // No side effect. The result only reports whether the collapse counts as handled:
                // false for a missing node and for checkout, recycle-bin and working folders, true
                // otherwise.
                Boolean f_result = true;

                // コマンドが実行されたことにするだけで何もしないようにする

                if (i_commandParameter == null || i_commandParameter.Args == null)
                {
                    return false;
                }

                // チェックアウトフォルダ・ワーキングフォルダ・ごみ箱は実行しない
                IDtViewItemInfo f_collapseViewItem = i_commandParameter.Args.ViewItem;
                if (f_collapseViewItem is CDtCheckoutFolder || f_collapseViewItem is CDtRecycleBin || f_collapseViewItem is CDtWorkingFolder)
                {
                    f_result = false;
                }

                return f_result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtDisplayChangeCommandUtility." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }


        /// <summary>ナビゲーションノードの自動展開時のコマンドを実行できるか判定します</summary>
        /// <returns>true：実行する、false：実行しない</returns>
        private static Boolean canExecuteNavigationNodeAutoExpandCommand()
        {
            // Always allowed. Whether the target is listed or simply expanded is decided during
            // execution.
            return true;
        }

        /// <summary>ナビゲーションノードの自動展開時のコマンドを実行します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeNavigationNodeAutoExpandCommand(CDtCommandParameter<CDtAutoExpandArgs> i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
                // All four pieces are required: parameter, args, target node and drag data object.
                // If any is missing the method returns false.
                if (i_commandParameter == null || i_commandParameter.Args == null || i_commandParameter.Args.TargetNode == null || i_commandParameter.Args.DataObject == null)
                {
                    return false;
                }
                // Drag data is read in the 'BrowserDataFormat' format. If it is absent or of
                // another type, the cast gives null and CheckSubItem receives null.
                CDtClipboardData f_dragData = i_commandParameter.Args.DataObject.GetData("BrowserDataFormat") as CDtClipboardData;
                // Fetches the target's list in the background when nothing is selected. It also
                // does so when CheckSubItem returns false for the dragged data and the target is
                // not at the selected node's location. Otherwise the target is just expanded in
                // place.
                if ((this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode == null)
                    || (!CDtCopyMoveCheckCommon.CheckSubItem(i_commandParameter.Args.TargetNode, f_dragData)
                        && !this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode.ViewItem.EqualsLocation(i_commandParameter.Args.TargetNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase)))
                {
                    IDtViewItemInfo viewItemInfo = i_commandParameter.Args.TargetNode.ViewItem;

                    CDtSite f_site = viewItemInfo as CDtSite;
                    CDtCabinet f_cabinet = viewItemInfo as CDtCabinet;
                    CDtFolderItemWrapper f_folder = viewItemInfo as CDtFolderItemWrapper;

                    // Only a connected site or cabinet, or any folder wrapper, gets a list fetch.
                    // Other targets are left as they are.
                    if ((f_site != null && f_site.IsConnected) ||
                        (f_cabinet != null && f_cabinet.IsConnected) ||
                        f_folder != null)
                    {
                        try
                        {
                            CDtFolderFileListGetCommand f_folderFileListGetCommand = null;
                            // A cabinet flagged IsThereforeLibrary uses the category-search list
                            // command. Everything else uses the folder list command with the
                            // folder wrapper, which is null for sites and cabinets. Both report to
                            // the drag-over completion handler.
                            if (f_cabinet != null && f_cabinet.IsThereforeLibrary)
                            {
                                f_folderFileListGetCommand = new CDtCategorySearchItemListGetCommand(LogicViewModel, i_commandParameter, i_commandParameter.Args.TargetNode, this.folderFileListGetWorkerCompletedEventHandlerForDragOver);
                            }
                            else
                            {
                                f_folderFileListGetCommand = new CDtFolderFileListGetCommand(LogicViewModel, i_commandParameter, i_commandParameter.Args.TargetNode, f_folder, this.folderFileListGetWorkerCompletedEventHandlerForDragOver);
                            }
                            // The command is marked as not an address update and queued through
                            // PushActionCommand rather than run within this call.
                            f_folderFileListGetCommand.IsAddressUpdate = false;
                            LogicViewModel.ActionCommandInvoker.PushActionCommand(f_folderFileListGetCommand);
                        }
                        catch (Exception e)
                        {
                            // A failure to build or queue the command is logged and swallowed, and
                            // the method still returns true.
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
                }
                else
                {
                    try
                    {
                        // m_isAutoExpand is read by executeNavigationNodeExpandedCommand to skip
                        // the tier-limit message. It is set only around this expansion and in the
                        // completion handler, and the finally clears it even if setting IsExpanded
                        // throws.
                        m_isAutoExpand = true; // 自動展開中。
                        i_commandParameter.Args.TargetNode.IsExpanded = true;
                    }
                    finally
                    {
                        m_isAutoExpand = false;
                    }
                }

                return true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name +
                    "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>戻る履歴の存在判定</summary>
        /// <returns>true：存在する false:存在しない</returns>
        private Boolean canBackwardHistory()
        {
            // アドレス履歴があるかを判定
            if (!this.LogicViewModel.Agent.AddressHelper.CanBackwardHistory())
            {
                // Three gates, in order: the address helper reports backward history, the last
                // (oldest) entry is not the checked one, and no fax library is active.
                return false;
            }

            // The last entry being checked means the oldest address is already shown, so Back has
            // nothing to move to.
            if (this.LogicViewModel.Agent.Browser.Status.AddressHistories[this.LogicViewModel.Agent.Browser.Status.AddressHistories.Count - 1].IsChecked)
            {
                return false;
            }

            // ファクス定型文を表示する場合は選択不可とする
            if (this.LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
            {
                return false;
            }

            return true;
        }


        /// <summary>進む履歴の存在判定</summary>
        /// <returns>true：存在する false:存在しない</returns>
        private Boolean canForwardHisotry()
        {
            // アドレス履歴があるかを判定
            if (!this.LogicViewModel.Agent.AddressHelper.CanForwardHisotry())
            {
                return false;
            }

            // Entry 0 is the newest end, so Forward is refused once it is checked.
            if (this.LogicViewModel.Agent.Browser.Status.AddressHistories[0].IsChecked)
            {
                return false;
            }

            // ファクス定型文を表示する場合は選択不可とする
            if (this.LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
            {
                return false;
            }

            return true;
        }


        /// <summary>アドレス履歴リストのアイテムを選択するコマンドの実行可能判定</summary>
        /// <returns>true：実行する false:実行しない</returns>
        private Boolean canSelectHistory()
        {
            // アドレス履歴があるかを判定
            if (!this.LogicViewModel.Agent.AddressHelper.CanSelectHistory())
            {
                // Also gates the reload's history lookup, so a fax library being active makes
                // reloads fall back to the typed address.
                return false;
            }

            // ファクス定型文を表示する場合は選択不可とする
            if (this.LogicViewModel.Agent.NavigationHelper.IsFaxLibraryActive)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// ディスプレイ・フォルダ部分のアドレス展開を行います
        /// </summary>
        /// <param name="i_logicViewModel">
        /// ロジック状態を保持するモデルビュー情報
        /// </param>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ
        /// </param>
        /// <param name="i_address">
        /// アドレス表現
        /// </param>
        /// <param name="i_rootAddress">
        /// ルートアドレス表現(null or 空白ならば検索する)
        /// </param>
        /// <param name="i_isOpenSearchResult">
        /// True: 検索結果タブをアクティブにする
        /// False:タブのアクティブを維持する
        /// </param>
        /// <param name="i_isException">
        /// True: ルートアドレスとして i_rootAddress を指定しない場合、例外が発生する場合がある名前解決を行う
        /// False:例外を発生させないように、ルートアドレスとして i_rootAddress が指定されなかった場合、DMS に存在する名前解決を行う
        ///       (DMS に存在しない場合は、null を設定する)
        /// </param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        internal static void addressExpand(
            CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, String i_address, String i_rootAddress, Boolean i_isOpenSearchResult, Boolean i_isException)
        {
            // Collects any failure in f_resultData. The finally block shows the message, so the
            // early returns inside the catches below still display it.
            CDtResultData f_resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtDisplayChangeCommandUtility." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Address:{0}",
                    i_address);

                // An empty address skips resolution and only resets IsAddressUpdate to null.
                if (!String.IsNullOrEmpty(i_address))
                {
                    CDtLibraryData f_libraryData = null;
                    String f_targetAddress = null;
                    String f_rootAddress = null;

                    // Checkout, working-folder and fax-library names bypass the library manager.
                    // The address and the caller's root are used unchanged, and no lookup error
                    // can occur for them.
                    if (CDtBrowserCheckUtility.IsCheckoutFolderName(i_address)
                        || CDtBrowserCheckUtility.IsWorkingFolderName(i_address)
                        || CDtBrowserCheckUtility.IsFaxLibraryName(i_address))
                    {
                        //【ネットワークパスに変換漏れ(＆.＆..)対策】start
                        f_targetAddress = i_address;
                        //【ネットワークパスに変換漏れ(＆.＆..)対策】end
                        f_rootAddress = i_rootAddress;
                    }
                    else
                    {
                        try
                        {
                            // A found library supplies the converted path to expand. The caller's
                            // root is used when given, otherwise the library's LibraryRootPath. So
                            // executeAddressMoveCommand, which passes an empty root, gets the
                            // library root whenever the lookup succeeds.
                            f_libraryData = CDtLibraryManager.GetInstance().GetLibrary(i_address);

                            if (f_libraryData != null)
                            {
                                f_targetAddress = f_libraryData.ConvertedPath;

                                if (!String.IsNullOrEmpty(i_rootAddress))
                                {
                                    f_rootAddress = i_rootAddress;
                                }
                                else
                                {
                                    f_rootAddress = f_libraryData.LibraryRootPath;
                                }
                            }
                            else
                            {
                                // A null library is an error of its own, with property '051', and
                                // is handled like the exceptions below.
                                f_resultData.Result = DtResultType.Error;
                                f_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));

                                CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                                return;
                            }
                        }
                        catch (CDtLibraryNotFoundException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);

                            f_resultData.Result = DtResultType.Error;

                            // Return code 0 maps to property '061'. Any other code maps to the
                            // property named by the code itself.
                            if (e._ReturnCode.Equals(0))
                            {
                                f_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                            }
                            else
                            {
                                f_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_ADR_0005", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
                            }

                            CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                            return;
                        }
                        catch (CDtLibraryResolveTimeoutException te)
                        {
                            CDtDefines.Logger.LogErrorException(te);

                            f_resultData.Result = DtResultType.Error;

                            // A timeout uses its own message id and property '071'.
                            f_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_ADR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));

                            CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                            return;
                        }
                        catch (CIwException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);

                            f_resultData.Result = DtResultType.Error;
                            f_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));

                            CDtLogicViewModelUtility.FailureCaseAddressBarHistoryItem(i_logicViewModel);
                            return;
                        }
                    }

                    // i_isException = false かつ、ルートアドレス指定時は
                    if (!i_isException &&
                        !String.IsNullOrEmpty(f_rootAddress))
                    {
                        // Only when i_isException is false, as on the System path, is a given root
                        // checked. It must match, ignoring case, the address of the root node
                        // found for it, or it is cleared to empty before expansion.
                        CDtTreeItemViewModel f_rootNode = i_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(f_rootAddress);
                        if (f_rootNode == null ||
                            !f_rootAddress.Equals(f_rootNode.ViewItem.Address, StringComparison.OrdinalIgnoreCase))
                        {
                            f_rootAddress = String.Empty;
                        }
                    }

                    // Every successful resolution ends with this call, passing the converted
                    // target and the chosen root.
                    CDtDisplayChangeCommandUtility.ExecuteAddressExpandByInternalOperation(i_logicViewModel, i_commandParameter, f_targetAddress, f_rootAddress, i_isOpenSearchResult);
                }
                else
                {
                    // A null or empty address is not an error: the update state is reset and
                    // nothing is shown.
                    i_logicViewModel.LogicStatus.IsAddressUpdate = null; // アドレスバー更新状態をリセット
                }
            }
            finally
            {
                // The error message box is suppressed while CheckCommonDialogLoadedEvent reports
                // true. The end of the function is logged either way.
                if (f_resultData != null && DtResultType.Error.Equals(f_resultData.Result))
                {
                    if(!CDtCabinetCommandUtility.CheckCommonDialogLoadedEvent(i_logicViewModel) )
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, f_resultData.ErrorMessageData);
                    }
                }
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtDisplayChangeCommandUtility." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Completion handler for the drag-over list commands. When the worker result is an
        /// Object[] of at least three items, item 1 is taken as the tree node and expanded with
        /// m_isAutoExpand set, so that expansion shows no tier-limit message. The finally always
        /// leaves address-expanding mode and clears the flag.
        /// </summary>
        private void folderFileListGetWorkerCompletedEventHandlerForDragOver(Object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
                // A result of another type, or a shorter array, skips the re-expansion but still
                // runs the cleanup.
                Object[] f_result = e.Result as Object[];

                if (f_result != null && f_result.Length >= 3)
                {
                    // 選択していたアイテムへドラックしていたようなので、展開が解除されているので、再それいた場合には展開する
                    CDtTreeItemViewModel f_targetItem = f_result[1] as CDtTreeItemViewModel;
                    m_isAutoExpand = true;
                    f_targetItem.IsExpanded = true;
                }
            }
            finally
            {
                // ナビゲーションアドレス展開処理中状態を解除
                CDtLogicViewModelUtility.SetAddressExpandingMode(this.LogicViewModel, false, false);
                // The flag is cleared only after the expanding mode is released.
                m_isAutoExpand = false;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }


        /// <summary>アドレスバー展開を実施します</summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行する、false：実行しない</returns>
        private Boolean executeAddressExpandForSystem(CDtCommandParameter i_commandParameter)
        {
            // Systemから次のような値がくるので、展開処理をする。
            // Systemからは
            // 引数1：同期処理フラグ
            // 引数2：アドレス表現
            // 引数3：ルートアドレス表現
            CDtCommandParameter<Object[]> parameter = i_commandParameter as CDtCommandParameter<Object[]>;
            // Recognized only as an Object[] of exactly three items. For example, {true, "a", "r"}
            // expands through Agent.Invoke, while {false, "a", "r"} calls addressExpand directly
            // on the calling thread.
            if (parameter != null && parameter.Args != null && parameter.Args.Length == 3)
            {
                // Both System paths pass i_isException false, so addressExpand checks the given
                // root against the navigation tree and clears it if it does not match.
                Boolean? isSync = parameter.Args[0] as Boolean?;
                String f_address = parameter.Args[1] as String;
                String f_rootAddress = parameter.Args[2] as String;

                // If any element has the wrong type, such as a null root or a non-boolean flag,
                // nothing is expanded, yet true is still returned so the caller stops handling the
                // payload.
                if (isSync != null && f_address != null && f_rootAddress != null)
                {
                    if (isSync.Value)
                    {
                        // 展開処理を同期で行います
                        this.LogicViewModel.Agent.Invoke(new addressExpandDelegate(addressExpand), LogicViewModel, i_commandParameter, f_address, f_rootAddress, false, false);
                    }
                    else
                    {
                        // 展開処理を非同期で行います
                        addressExpand(LogicViewModel, i_commandParameter, f_address, f_rootAddress, false, false);
                    }
                }
                // ここでreturnさせないと次の処理で非CDtCommandParameter型がreturnされるのでここでreturnするようにする
                return true;
            }
            // Any other parameter shape returns false, which lets executeAddressMoveCommand go on
            // to the string form.
            return false;
        }


        /// <summary>ノード上方移動可能かのチェック</summary>
        /// <param name="i_directoryItem">判定対象ノード</param>
        /// <returns>判定結果</returns>
        private static Boolean canUpperHierarchicalMove(CDtTreeItemViewModel i_directoryItem)
        {
            // A null node cannot move up.
            if (i_directoryItem == null) return false;

            // Checkout folders and recycle bins are never allowed to move up.
            if (i_directoryItem.ViewItem is CDtCheckoutFolder)
            {
                return false;
            }

            if (i_directoryItem.ViewItem is CDtRecycleBin)
            {
                return false;
            }

            // Cabinet and site nodes decide on LibraryData alone. With library data they cannot
            // move up, without it they can, and their ParentNode is not consulted.
            CDtCabinet f_cabinet = i_directoryItem.ViewItem as CDtCabinet;

            if (f_cabinet != null)
            {
                if (f_cabinet.LibraryData != null)
                {
                    return false;
                }

                return true;
            }

            CDtSite f_site = i_directoryItem.ViewItem as CDtSite;

            if (f_site != null)
            {
                if (f_site.LibraryData != null)
                {
                    return false;
                }

                return true;
            }

            // Working folders are refused like checkout folders and recycle bins. Any remaining
            // node type can move up only if it has a parent.
            if (i_directoryItem.ViewItem is CDtWorkingFolder)
            {
                return false;
            }

            if (i_directoryItem.ParentNode == null)
            {
                return false;
            }

            return true;
        }


        #region SystemのWPFスクリプトからの使用

        /// <summary>addressExpandメソッドのデリゲート型</summary>
        /// <param name="i_logicViewModel">ロジック状態を保持するモデルビュー情報</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_address">アドレス表現</param>
        /// <param name="i_rootAddress">ルートアドレス表現(null or 空白ならば検索する</param>
        /// <param name="i_isOpenSearchResult">True: 検索結果タブをアクティブにする False:タブのアクティブを維持する</param>
        /// <param name="i_isException">True: ルートアドレスとして i_rootAddress を指定しない場合、例外が発生する場合がある名前解決を行う False:例外を発生させないように、ルートアドレスとして i_rootAddress が指定されなかった場合、DMS に存在する名前解決を行う (DMS に存在しない場合は、null を設定する)</param>
        private delegate void addressExpandDelegate(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, String i_address, String i_rootAddress, Boolean i_isOpenSearchResult, Boolean i_isException);

        #endregion
    }
}
