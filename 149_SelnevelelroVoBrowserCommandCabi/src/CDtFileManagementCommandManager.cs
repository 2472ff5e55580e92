/*
 * Sends six cabinet command IDs (check-out, check-out cancel, check-in, upload, version list,
 * empty checkout folder) to a matching availability check or executor. For a null parameter or any
 * other ID the result is null; for a handled ID it is the check's or executor's bool. Five of the
 * checks hand off to CDtCabinetCheckCommon.CanSharedManagement, each with its own mode; the
 * empty-folder check looks at navigation selection and pane focus here. The file executors take
 * the first target item, pick or build its parent tree node, refresh emphasis for search-result
 * files, then push an action command onto LogicViewModel.ActionCommandInvoker and return what that
 * call returns. LogicViewModel is the only shared state and has to be set through InitializeMember
 * before any check or execution, because no method tests it for null.
 */
#region define

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

using Selnevel.elroVo.Library.UI;

#endregion define

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    ///     入出管理のキャビネットコマンド管理
    /// </summary>
    public class CDtFileManagementCommandManager : IDtCommandManager
    {
        #region プロパティ

        /// <summary>
        /// ロジックビューモデルクラスを取得/設定します。
        /// </summary>
        /// <value>ロジックビューモデルクラス</value>
        public CDtLogicViewModel LogicViewModel
        {
            // Every check and executor reads its agent, browser status and ActionCommandInvoker
            // from this view model. None of them tests it for null, so it has to be assigned,
            // normally through InitializeMember, before CanExecute or Execute is called.
            get; set;
        }

        #endregion プロパティ


        #region 構築/消滅

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        internal CDtFileManagementCommandManager()
        {
        }

        #endregion 構築/消滅

        #region パブリックメソッド

        /// <summary>
        ///     メンバーの初期化
        /// </summary>
        /// <param name="i_logicViewModel">
        ///     ロジックビューモデル
        /// </param>
        public void InitializeMember
        (
            CDtLogicViewModel i_logicViewModel        // ロジックビューモデル
        )
        {
            // ロジックビューモデルの登録
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        ///     コマンドが使用可能であるかを取得
        /// </summary>
        /// <param name="i_commandParameter">
        ///     コマンドパラメータ
        /// </param>
        /// <returns>
        ///     null：処理対象外のコマンドIDが入力された場合、
        ///     true：使用可能、
        ///     false：使用不可能
        /// </returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Starts as null, the value that signals an ID this manager does not handle; a matched
            // branch overwrites it with the bool from its private check, which converts implicitly
            // to bool?.
            bool? result = null;

            //【チェック】引数チェック
            if (i_commandParameter == null)
            {
                // A null parameter is reported as unhandled (null), not as unavailable (false),
                // and no ID comparison is attempted.
                return null;
            }

            //処理対象外のコマンドIDが入力された場合、null を返す
            if (DtCommandId.FileCheckout.Equals(i_commandParameter.Id))
            {
                // IDs are compared with Equals on the DtCommandId values in a fixed order; the
                // first match decides the branch and the rest are not evaluated.
                result = this.canExecuteFileCheckoutCommand(i_commandParameter);
            }
            else if (DtCommandId.FileCheckoutCancel.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteFileCheckoutCancelCommand(i_commandParameter);
            }
            else if (DtCommandId.FileCheckin.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteFileCheckinCommand(i_commandParameter);
            }
            else if (DtCommandId.FileUpload.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteFileUploadCommand(i_commandParameter);
            }
            else if (DtCommandId.DisplayVersionListDialog.Equals(i_commandParameter.Id))
            {
                // DisplayVersionListDialog is checked with the ShowVersionList mode of the
                // shared-management check.
                result = this.canExecuteFileVersionListShowCommand(i_commandParameter);
            }
            else if (DtCommandId.EmptyingCheckoutFolder.Equals(i_commandParameter.Id))
            {
                // This is the only command whose availability is worked out inside this class
                // rather than by CanSharedManagement.
                result = this.canExecuteCheckOutFolderEmptyCommand(i_commandParameter);
            }
            else
            {
                // Any ID not listed above leaves the result null.
                result = null;
            }

            return result;
        }

        /// <summary>
        ///     コマンドの実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>
        ///     null：処理対象外のコマンドIDが入力された場合、
        ///     true：実行、
        ///     false：未実行(未実行の場合はログ出力をしていること)
        /// </returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            // Same three-state contract as CanExecute: null for a null parameter or an unknown ID,
            // otherwise the executor's bool, where false means no command was started.
            bool? result = null;

            //【チェック】引数チェック
            if (i_commandParameter == null)
            {
                return null;
            }

            //処理対象外のコマンドIDが入力された場合、null を返す
            if (DtCommandId.FileCheckout.Equals(i_commandParameter.Id))
            {
                // Execute does not call CanExecute first; apart from the version-list executor,
                // which re-runs its own check, the executors do not consult their availability
                // checks.
                result = this.executeFileCheckoutCommand(i_commandParameter);
            }
            else if (DtCommandId.FileCheckoutCancel.Equals(i_commandParameter.Id))
            {
                result = this.executeFileCheckoutCancelCommand(i_commandParameter);
            }
            else if (DtCommandId.FileCheckin.Equals(i_commandParameter.Id))
            {
                result = this.executeFileCheckinCommand(i_commandParameter);
            }
            else if (DtCommandId.FileUpload.Equals(i_commandParameter.Id))
            {
                result = this.executeFileUploadCommand(i_commandParameter);
            }
            else if (DtCommandId.DisplayVersionListDialog.Equals(i_commandParameter.Id))
            {
                result = this.executeFileVersionListShowCommand(i_commandParameter);
            }
            else if (DtCommandId.EmptyingCheckoutFolder.Equals(i_commandParameter.Id))
            {
                // The empty-checkout-folder executor asks for confirmation before pushing
                // anything, so false here can also mean the user answered something other than
                // Yes.
                result = this.executeCheckOutFolderEmptyCommand(i_commandParameter);
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        ///     アクションコマンドの取得
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンド種別</param>
        /// <param name="i_args">引数</param>
        /// <returns>アクションコマンド</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // No action commands are exposed through this manager; null is returned whatever the
            // type and arguments.
            return null;
        }

        /// <summary>
        ///     サブコマンド管理クラスの取得
        /// </summary>
        /// <param name="i_subCommandManagerType">取得対象のサブコマンド種別</param>
        /// <returns>既存のサブコマンド管理クラス</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // Null is returned for every requested sub-manager type.
            return null;
        }
        #endregion パブリックメソッド

        #region プライベートメソッド

        /// <summary>
        /// ファイル取り出しが実行可能かを返す。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// ファイル取り出しが実行可能な場合はtrue、そうでない場合はfalse。
        /// </returns>
        private bool canExecuteFileCheckoutCommand(CDtCommandParameter i_commandParameter)
        {
            // Check-out availability is decided entirely by CanSharedManagement with the
            // ToCheckOut mode; the other shared-document checks in this class differ only in the
            // mode they pass.
            return
                CDtCabinetCheckCommon.CanSharedManagement(
                    this.LogicViewModel,
                    i_commandParameter,
                    DtSharedDocumentMode.ToCheckOut);
        }

        /// <summary>
        /// ファイル取り出しを実行。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// 取り出し開始出来たらtrue、そうでなければfalse。
        /// </returns>
        private bool executeFileCheckoutCommand(CDtCommandParameter i_commandParameter)
        {
            // Stays false on every early return, and the finally block logs whatever value it
            // holds when the method leaves.
            bool result = false;

            // The try/finally pairs the start log with an end log even when the method returns
            // early or a called helper throws.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //【チェック】引数チェック
                if (i_commandParameter == null)
                {
                    return result;
                }

                // Taken straight from the parameter; it is null-checked below, and only its first
                // element picks the parent node and the file item.
                IList<IDtViewItemInfo> targetItems = i_commandParameter.TargetItems;
                // Defaults to the main window and switches to the search window only when the
                // agent resolved from the parameter belongs to a Search browser; the value is
                // copied onto the pushed command.
                DtActionCommandRunFromType runFromType = DtActionCommandRunFromType.FromMainWindow;

                // The browser type, file list status and parent node used below are all read from
                // this agent.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (DtBrowserType.Search.Equals(agent.Browser.Type))
                {
                    runFromType = DtActionCommandRunFromType.FromSearchWindow;
                }

                // With null target items nothing is built or pushed and the method returns false.
                if (targetItems != null)
                {
                    // The first item alone decides parent and file item; the whole parameter is
                    // still handed to the command factory.
                    IDtViewItemInfo targetItem = targetItems[0];

                    // Parent node handed to the command; which one is chosen depends on whether
                    // the target item is a search result.
                    CDtTreeItemViewModel parentList = null;

                    //【処理】ワークフロー一覧からのコマンド実行への対応
                    if (targetItem.IsSearchResult == true)
                    {
                        //【チェック】ワークフロー一覧として開く際に、ルートノードがnullということはないはずだが、一応チェック。
                        if ((agent.Browser.Status.FileListData.ParentNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.RootNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null))
                        {
                            // A search-result item needs the file list's parent node and both of
                            // its root nodes, because the temporary parent built below copies
                            // them; if any is null the error is logged and the method returns
                            // false without pushing a command.
                            CDtDefines.Logger.LogError("RootFolder:null at {0}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                            return result;
                        }
                        // For a search result the parent is a new detached tree node built from
                        // the item's own Address, with no parent node, the item-list maximum count
                        // and the agent's browser type.
                        CDtViewItemInfoAdapter item = CDtViewItemInfoAdapter.CreateInstance(targetItem.Address);
                        parentList = new CDtTreeItemViewModel(null, item, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, agent.Browser.Type);
                        // The detached node takes RootNode and LogicalRootNode from the file
                        // list's parent node, which lets the emphasis check below read
                        // RootNode.ViewItem.Address.
                        parentList.RootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                        parentList.LogicalRootNode = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;
                    }
                    else
                    {
                        // For an ordinary item the file list's current parent node is used as it
                        // is; it is not null-checked on this path.
                        parentList = agent.Browser.Status.FileListData.ParentNode;
                    }

                    // The cast gives null when the target is not a CDtFileItemWrapper. Check out
                    // has no folder-item branch, so fileItem goes to the command factory even when it
                    // is null.
                    CDtFileItemWrapper fileItem = targetItem as CDtFileItemWrapper;
                    // IsSearchResult is read from the same object as targetItem, so when this is
                    // true the parent came from the search-result path and parentList.RootNode was
                    // already checked for non-null.
                    if ((fileItem != null) && (fileItem.IsSearchResult == true))
                    {
                        // Emphasis is recalculated only for search-result files: the path from
                        // GetFileAddressForIsEmphasisFile is judged against the root node's
                        // address, the file's leaf name and its IsThereforeItem flag.
                        string filePath = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItem, LogicViewModel);
                        //判定
                        bool ret = CDtMonitorTargetCommon.IsEmphasisFile(
                            parentList.RootNode.ViewItem.Address,
                            filePath,
                            fileItem.FileLeafName,
                            fileItem.IsThereforeItem);
                        // SetEmphasis is called only when the computed value differs from
                        // GetEmphasis, so an unchanged item is not written to.
                        if (!ret.Equals(fileItem.GetEmphasis()))
                        {
                            fileItem.SetEmphasis(ret);
                        }
                    }

                    // Built by the CDtCabinetCommandManager factory with the parent node and the
                    // file item, which may be null as noted above.
                    CDtFileCheckOutCommand cmd = CDtCabinetCommandManager.getFileCheckOutCommand(this.LogicViewModel, i_commandParameter, parentList, fileItem);
                    cmd.ActionCommandRunFrom = runFromType;
                    // The method's result is whatever PushActionCommand returns; the checkout
                    // itself is carried out by the pushed command.
                    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                }
            }
            finally
            {
                // Runs on every exit path and logs the result held at that point, which is false
                // on the early returns.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }

            return result;
        }

        /// <summary>
        /// ファイル取り消しが実行可能かを返す。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// ファイル取り消しが実行可能な場合はtrue、そうでない場合はfalse。
        /// </returns>
        private bool canExecuteFileCheckoutCancelCommand(CDtCommandParameter i_commandParameter)
        {
            // Same delegation as the check-out check, using the CheckOutCancel mode.
            return
                CDtCabinetCheckCommon.CanSharedManagement(
                    this.LogicViewModel,
                    i_commandParameter,
                    DtSharedDocumentMode.CheckOutCancel);
        }

        /// <summary>
        /// ファイル取り消しを実行。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// 取り消し開始出来たらtrue、そうでなければfalse。
        /// </returns>
        private bool executeFileCheckoutCancelCommand(CDtCommandParameter i_commandParameter)
        {
            // Remains false unless a command is pushed; early exits and a target that is neither a
            // file wrapper nor a checkout folder item all leave it false.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //【チェック】引数チェック
                if (i_commandParameter == null)
                {
                    return result;
                }

                IList<IDtViewItemInfo> targetItems = i_commandParameter.TargetItems;
                DtActionCommandRunFromType runFromType = DtActionCommandRunFromType.FromMainWindow;

                // The agent from the parameter decides the run-from window and supplies the file
                // list status used below.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (DtBrowserType.Search.Equals(agent.Browser.Type))
                {
                    runFromType = DtActionCommandRunFromType.FromSearchWindow;
                }

                if (targetItems != null)
                {
                    // As in the check-out executor, only the first item drives the choice of
                    // parent node and command type.
                    IDtViewItemInfo targetItem = targetItems[0];

                    CDtTreeItemViewModel parentList = null;

                    //【処理】ワークフロー一覧からのコマンド実行への対応
                    if (targetItem.IsSearchResult == true)
                    {
                        //【チェック】ワークフロー一覧として開く際に、ルートノードがnullということはないはずだが、一応チェック。
                        if ((agent.Browser.Status.FileListData.ParentNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.RootNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null))
                        {
                            // Missing parent or root nodes for a search-result item end the method
                            // with false after logging.
                            CDtDefines.Logger.LogError("RootFolder:null at {0}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                            return result;
                        }
                        // Detached parent built from the search result's Address and given the
                        // file list's root nodes, as in the check-out executor.
                        CDtViewItemInfoAdapter item = CDtViewItemInfoAdapter.CreateInstance(targetItem.Address);
                        parentList = new CDtTreeItemViewModel(null, item, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, agent.Browser.Type);
                        parentList.RootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                        parentList.LogicalRootNode = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;
                    }
                    else
                    {
                        parentList = agent.Browser.Status.FileListData.ParentNode;
                    }

                    // Unlike check-out, a null cast result is not passed on; cancel needs either a
                    // file wrapper or a checkout folder item to build a command.
                    CDtFileItemWrapper fileItem = targetItem as CDtFileItemWrapper;
                    if ((fileItem != null) && (fileItem.IsSearchResult == true))
                    {
                        string filePath = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItem, LogicViewModel);
                        //判定
                        bool ret = CDtMonitorTargetCommon.IsEmphasisFile(
                            parentList.RootNode.ViewItem.Address,
                            filePath,
                            fileItem.FileLeafName,
                            fileItem.IsThereforeItem);
                        // Emphasis is written back only when the recalculated value differs.
                        if (!ret.Equals(fileItem.GetEmphasis()))
                        {
                            fileItem.SetEmphasis(ret);
                        }
                    }

                    // Used only when the target is not a file wrapper; the file wrapper branch is
                    // tested first, so it takes precedence if both casts succeed.
                    CDtCheckoutFolderItem parentFolder = targetItem as CDtCheckoutFolderItem;
                    if (fileItem != null)
                    {
                        // The file path uses the factory overload with two extra true flags; only
                        // this branch sets ActionCommandRunFrom.
                        CDtFileCheckOutCancelCommand cmd = CDtCabinetCommandManager.getFileCheckOutCancelCommand(this.LogicViewModel, i_commandParameter, parentList, fileItem, true, true);
                        cmd.ActionCommandRunFrom = runFromType;
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                    }
                    else if (parentFolder != null)
                    {
                        // The checkout folder item path builds a different command and pushes it
                        // without setting ActionCommandRunFrom, so the command keeps whatever
                        // value it starts with.
                        CDtCheckoutFolderItemCheckOutCancelCommand cmd = CDtCabinetCommandManager.getCheckoutFolderItemCheckOutCancelCommand(this.LogicViewModel, i_commandParameter, parentList, parentFolder);
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }

            return result;
        }

        /// <summary>
        /// ファイル返却が実行可能かを返す。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// ファイル返却が実行可能な場合はtrue、そうでない場合はfalse。
        /// </returns>
        private bool canExecuteFileCheckinCommand(CDtCommandParameter i_commandParameter)
        {
            // Check-in availability uses the ToCheckIn mode of the shared-management check.
            return
                CDtCabinetCheckCommon.CanSharedManagement(
                    this.LogicViewModel,
                    i_commandParameter,
                    DtSharedDocumentMode.ToCheckIn);
        }

        /// <summary>
        /// ファイル返却を実行。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// 返却開始出来たらtrue、そうでなければfalse。
        /// </returns>
        private bool executeFileCheckinCommand(CDtCommandParameter i_commandParameter)
        {
            // False unless one of the two branches below pushes a command.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //【チェック】引数チェック
                if (i_commandParameter == null)
                {
                    return result;
                }

                IList<IDtViewItemInfo> targetItems = i_commandParameter.TargetItems;
                DtActionCommandRunFromType runFromType = DtActionCommandRunFromType.FromMainWindow;

                // A Search browser agent switches the run-from value to the search window.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (DtBrowserType.Search.Equals(agent.Browser.Type))
                {
                    runFromType = DtActionCommandRunFromType.FromSearchWindow;
                }

                if (targetItems != null)
                {
                    // Only the first target item is examined.
                    IDtViewItemInfo targetItem = targetItems[0];

                    CDtTreeItemViewModel parentList = null;

                    //【処理】ワークフロー一覧からのコマンド実行への対応
                    if (targetItem.IsSearchResult == true)
                    {
                        //【チェック】ワークフロー一覧として開く際に、ルートノードがnullということはないはずだが、一応チェック。
                        if ((agent.Browser.Status.FileListData.ParentNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.RootNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null))
                        {
                            CDtDefines.Logger.LogError("RootFolder:null at {0}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                            // Logs and returns false when the file list lacks a parent or root
                            // node for a search-result item.
                            return result;
                        }
                        CDtViewItemInfoAdapter item = CDtViewItemInfoAdapter.CreateInstance(targetItem.Address);
                        parentList = new CDtTreeItemViewModel(null, item, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, agent.Browser.Type);
                        parentList.RootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                        // The temporary node copies the logical root as well as the root.
                        parentList.LogicalRootNode = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;
                    }
                    else
                    {
                        parentList = agent.Browser.Status.FileListData.ParentNode;
                    }

                    // Null when the target is not a file wrapper; emphasis is then skipped and the
                    // checkout folder cast below decides the command.
                    CDtFileItemWrapper fileItem = targetItem as CDtFileItemWrapper;
                    if ((fileItem != null) && (fileItem.IsSearchResult == true))
                    {
                        string filePath = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItem, LogicViewModel);
                        //判定
                        bool ret = CDtMonitorTargetCommon.IsEmphasisFile(
                            parentList.RootNode.ViewItem.Address,
                            filePath,
                            fileItem.FileLeafName,
                            fileItem.IsThereforeItem);
                        if (!ret.Equals(fileItem.GetEmphasis()))
                        {
                            fileItem.SetEmphasis(ret);
                        }
                    }

                    // Consulted only after the file wrapper branch fails.
                    CDtCheckoutFolderItem parentFolder = targetItem as CDtCheckoutFolderItem;
                    if (fileItem != null)
                    {
                        // File check-in command built by the factory with one extra true flag;
                        // run-from is set on this path only.
                        CDtFileCheckInCommand cmd = CDtCabinetCommandManager.getFileCheckInCommand(this.LogicViewModel, i_commandParameter, parentList, fileItem, true);
                        cmd.ActionCommandRunFrom = runFromType;
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                    }
                    else if (parentFolder != null)
                    {
                        // Checkout folder item check-in is pushed without a run-from value.
                        CDtCheckoutFolderItemCheckInCommand cmd = CDtCabinetCommandManager.getCheckoutFolderItemCheckInCommand(this.LogicViewModel, i_commandParameter, parentList, parentFolder);
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }

            return result;
        }

        /// <summary>
        /// ファイルアップロードが実行可能かを返す。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// ファイルアップロードが実行可能な場合はtrue、そうでない場合はfalse。
        /// </returns>
        private bool canExecuteFileUploadCommand(CDtCommandParameter i_commandParameter)
        {
            // Upload availability uses the Upload mode of the shared-management check.
            return
                CDtCabinetCheckCommon.CanSharedManagement(
                    this.LogicViewModel,
                    i_commandParameter,
                    DtSharedDocumentMode.Upload);
        }

        /// <summary>
        /// ファイルアップロードを実行。
        /// </summary>
        /// <param name="i_commandParameter">
        /// コマンドパラメータ。
        /// </param>
        /// <returns>
        /// アップロード開始出来たらtrue、そうでなければfalse。
        /// </returns>
        private bool executeFileUploadCommand(CDtCommandParameter i_commandParameter)
        {
            // False unless a file or checkout folder item upload command is pushed.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                //【チェック】引数チェック
                if (i_commandParameter == null)
                {
                    return result;
                }

                IList<IDtViewItemInfo> targetItems = i_commandParameter.TargetItems;
                DtActionCommandRunFromType runFromType = DtActionCommandRunFromType.FromMainWindow;

                // A Search browser agent switches the run-from value to the search window.
                CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(this.LogicViewModel, i_commandParameter);
                if (DtBrowserType.Search.Equals(agent.Browser.Type))
                {
                    runFromType = DtActionCommandRunFromType.FromSearchWindow;
                }

                if (targetItems != null)
                {
                    // Only the first target item chooses the parent node and the command type.
                    IDtViewItemInfo targetItem = targetItems[0];

                    CDtTreeItemViewModel parentList = null;

                    //【処理】ワークフロー一覧からのコマンド実行への対応
                    if (targetItem.IsSearchResult == true)
                    {
                        //【チェック】ワークフロー一覧として開く際に、ルートノードがnullということはないはずだが、一応チェック。
                        if ((agent.Browser.Status.FileListData.ParentNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.RootNode == null) ||
                            (agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null))
                        {
                            CDtDefines.Logger.LogError("RootFolder:null at {0}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                            // A search-result item without a parent or root node in the file list
                            // ends the upload with false after logging.
                            return result;
                        }
                        CDtViewItemInfoAdapter item = CDtViewItemInfoAdapter.CreateInstance(targetItem.Address);
                        parentList = new CDtTreeItemViewModel(null, item, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, agent.Browser.Type);
                        parentList.RootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                        parentList.LogicalRootNode = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;
                    }
                    else
                    {
                        // Outside search results the file list's current parent node becomes the
                        // upload's parent.
                        parentList = agent.Browser.Status.FileListData.ParentNode;
                    }

                    // Null for targets that are not file wrappers, which then fall through to the
                    // checkout folder cast.
                    CDtFileItemWrapper fileItem = targetItem as CDtFileItemWrapper;
                    if ((fileItem != null) && (fileItem.IsSearchResult == true))
                    {
                        string filePath = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItem, LogicViewModel);
                        //判定
                        bool ret = CDtMonitorTargetCommon.IsEmphasisFile(
                            parentList.RootNode.ViewItem.Address,
                            filePath,
                            fileItem.FileLeafName,
                            fileItem.IsThereforeItem);
                        if (!ret.Equals(fileItem.GetEmphasis()))
                        {
                            fileItem.SetEmphasis(ret);
                        }
                    }

                    // A checkout folder item is handled only when the target is not a file
                    // wrapper.
                    CDtCheckoutFolderItem parentFolder = targetItem as CDtCheckoutFolderItem;
                    if (fileItem != null)
                    {
                        // File upload command comes from the factory; run-from is set before
                        // pushing.
                        CDtFileUploadCommand cmd = CDtCabinetCommandManager.getFileUploadCommand(this.LogicViewModel, i_commandParameter, parentList, fileItem);
                        cmd.ActionCommandRunFrom = runFromType;
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                    }
                    else if (parentFolder != null)
                    {
                        // Folder item upload is pushed without setting ActionCommandRunFrom.
                        CDtCheckoutFolderItemUploadCommand cmd = CDtCabinetCommandManager.getCheckoutFolderItemUploadCommand(this.LogicViewModel, i_commandParameter, parentList, parentFolder);
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }

            return result;
        }

        /// <summary>
        ///     チェックアウトフォルダ内空にするコマンド可否の取得
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>使用可能か</returns>
        private bool canExecuteCheckOutFolderEmptyCommand(CDtCommandParameter i_commandParameter)
        {
            if (i_commandParameter == null)
            {
                return false;
            }

            // When the fax library tab check reports the menu as disabled, the command is
            // unavailable whatever is selected.
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter) == true)
            {
                return false;
            }

            // The selected navigation node is read from LogicViewModel.Agent rather than from an
            // agent resolved from the parameter; without a selection the command is unavailable.
            CDtTreeItemViewModel node = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
            if (node == null)
            {
                return false;
            }

            // Because && binds tighter than ||, this reads: no navigation focus AND (file list
            // focus with at least one item OR current pane not Navigation). Example: no navigation
            // focus and two focused files gives false; no navigation focus, no file focus and pane
            // Navigation passes; any navigation focus passes.
            if (CDtCabinetGetListCommon.GetNavigationFocusedItem(LogicViewModel.Agent) == null
                &&
                (CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent) != null
                 && CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent).Count >= 1
                 ||
                 DtPaneType.Navigation.Equals(LogicViewModel.Agent.Browser.Status.CurrentPane) == false))
            {
                return false;
            }

            // The selected navigation node must hold a CDtCheckoutFolder view item; any other view
            // item type disables the command.
            if ((node.ViewItem is CDtCheckoutFolder) != true)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     チェックアウトフォルダ内空にを実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行</returns>
        private bool executeCheckOutFolderEmptyCommand(CDtCommandParameter i_commandParameter)
        {
            // False unless the user confirms and the command is pushed.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (i_commandParameter == null)
                {
                    return result;
                }

                // The target is the main agent's selected navigation node; this method does not
                // re-check that it holds a checkout folder.
                CDtTreeItemViewModel node = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                if (node == null)
                {
                    return result;
                }

                // 【ダイアログ】確認ダイアログ
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_COF_0007");
                // The confirmation box is owned by the main agent's OwnerWindow and shows the
                // message built from the given message ID.
                CDtMessageBoxResultData messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow, messageData);
                // Any answer other than Yes ends the method with false and nothing pushed.
                if (messageResult.MessageResult != DtMessageResult.Yes)
                {
                    return result;
                }

                // Unlike the file commands, this one is constructed directly rather than through
                // the CDtCabinetCommandManager factory, and its run-from value is not set.
                CDtCheckoutFolderEmptyCommand command =
                    new CDtCheckoutFolderEmptyCommand(
                        this.LogicViewModel,
                        i_commandParameter,
                        node);

                // The method's result is the invoker's return value.
                result = LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }

            return result;
        }

        /// <summary>
        ///     ファイルバージョン一覧の可否の取得
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>使用可能か</returns>
        private bool canExecuteFileVersionListShowCommand(CDtCommandParameter i_commandParameter)
        {
            // Version-list availability uses the ShowVersionList mode; the executor below calls
            // this check again itself.
            return
                CDtCabinetCheckCommon.CanSharedManagement(
                    this.LogicViewModel,
                    i_commandParameter,
                    DtSharedDocumentMode.ShowVersionList);
        }

        /// <summary>
        ///     ファイルバージョン一覧を実行
        /// </summary>
        /// <param name="i_commandParameter">
        ///     コマンドパラメータ
        /// </param>
        /// <returns>実行</returns>
        private bool executeFileVersionListShowCommand(CDtCommandParameter i_commandParameter)
        {
            // False unless the version-list command is pushed.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (i_commandParameter == null)
                {
                    // A null parameter is handed to ValidateArgument and replaced by what it
                    // returns before the availability check runs.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // The availability check is repeated here, so a request that is no longer allowed
                // leaves the result false without pushing anything.
                if (this.canExecuteFileVersionListShowCommand(i_commandParameter) == true)
                {
                    Collection<IDtViewItemInfo> targetItems = CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent);

                    //選択状態のアイテム種別によって実行rootが変わる
                    CDtUIAgent agent = LogicViewModel.GetTargetAgent(DtBrowserType.Search);
                    // The search agent is used only when it exists and the parameter's own
                    // BrowserType is Search; otherwise the main agent is used and run-from stays
                    // main window. The other executors read the agent's browser type instead.
                    DtActionCommandRunFromType runFromType = DtActionCommandRunFromType.FromMainWindow;
                    if (agent != null &&
                        DtBrowserType.Search.Equals(i_commandParameter.BrowserType) == true)
                    {
                        runFromType = DtActionCommandRunFromType.FromSearchWindow;
                        //ワークフロー一覧が開いている時には　そのターゲット対象をみる
                    }
                    else
                    {
                        agent = LogicViewModel.Agent;
                    }

                    // Targets are the focused items of the chosen agent's file list, not the
                    // parameter's TargetItems; a null collection leaves the result false.
                    targetItems = CDtCabinetGetListCommon.GetFileListFocusedItems(agent);
                    if (targetItems != null)
                    {
                        // Only the first focused item is used.
                        IDtViewItemInfo targetItem = targetItems[0];

                        CDtTreeItemViewModel selectedFolderNode = null;

                        //【処理】ワークフロー一覧からのコマンド実行への対応
                        if (targetItem.IsSearchResult == true)
                        {
                            //【チェック】ワークフロー一覧として開く際に、ルートノードがnullということはないはずだが、一応チェック。
                            if ((agent.Browser.Status.FileListData.ParentNode == null) ||
                                (agent.Browser.Status.FileListData.ParentNode.RootNode == null) ||
                                (agent.Browser.Status.FileListData.ParentNode.LogicalRootNode == null))
                            {
                                CDtDefines.Logger.LogError("RootFolder:null at {0}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                                return true;
                            }
                            CDtViewItemInfoAdapter item = CDtViewItemInfoAdapter.CreateInstance(targetItem.Address);
                            // A search-result item gets a detached node built from its Address,
                            // carrying the file list's root and logical root nodes.
                            selectedFolderNode = new CDtTreeItemViewModel(null, item, false, CDtProtocolHandlerHelper.MethodGetItemListTotalMaxCount, agent.Browser.Type);
                            selectedFolderNode.RootNode = agent.Browser.Status.FileListData.ParentNode.RootNode;
                            selectedFolderNode.LogicalRootNode = agent.Browser.Status.FileListData.ParentNode.LogicalRootNode;
                        }
                        else
                        {
                            // Other items use the agent's selected navigation node, whereas the
                            // other executors use the file list's parent node.
                            selectedFolderNode = agent.Browser.Status.SelectedNavigationNode;
                        }

                        CDtFileItemWrapper fileItem = targetItem as CDtFileItemWrapper;
                        if ((fileItem != null) && (fileItem.IsSearchResult == true))
                        {
                            string filePath = CDtMonitorTargetCommon.GetFileAddressForIsEmphasisFile(fileItem, LogicViewModel);
                            //判定
                            bool ret = CDtMonitorTargetCommon.IsEmphasisFile(
                                selectedFolderNode.RootNode.ViewItem.Address,
                                filePath,
                                fileItem.FileLeafName,
                                fileItem.IsThereforeItem);
                            // Emphasis is written only when the recalculated value differs from
                            // the current one.
                            if (!ret.Equals(fileItem.GetEmphasis()))
                            {
                                fileItem.SetEmphasis(ret);
                            }
                        }

                        // fileItem is null when the focused item is not a CDtFileItemWrapper; it is
                        // passed on as it is.
                        CDtFileVersionListGetCommand cmd = new CDtFileVersionListGetCommand(this.LogicViewModel, i_commandParameter, selectedFolderNode, fileItem);
                        // Built directly rather than through the CDtCabinetCommandManager factory;
                        // run-from is set before pushing.
                        cmd.ActionCommandRunFrom = runFromType;
                        // The method's result is the invoker's return value.
                        result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cmd);
                    }
                }
            }
            finally
            {
                // Logs the result held when the method leaves, on every exit path.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }

            return result;
        }

        #endregion プライベートメソッド
    }
}
