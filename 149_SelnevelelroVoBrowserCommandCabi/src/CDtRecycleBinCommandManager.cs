/*
 * Dispatches the recycle-bin commands: empty the recycle bin, put items back, and filter its
 * listing. Each command id has a can-execute check and an execute step. CanExecute and Execute
 * return null for a null parameter or an id they do not handle, so the caller can tell "not mine"
 * from false. The checks read the browser's current pane, its focused items, the selected
 * navigation node and the file list's parent node. The execute steps build the matching action
 * command and push it to the logic view model's invoker, after a confirmation or a dialog where
 * needed. InitializeMember must run before any check, since every path reads LogicViewModel.
 */
using System;
using System.Collections;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// キャビネットのごみ箱ビーのコマンド処理クラス
    /// </summary>
    public class CDtRecycleBinCommandManager : IDtCommandManager
    {
        /// <summary>
        /// Logic ViewModelプロパティ
        /// </summary>
        public CDtLogicViewModel LogicViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// constructor
        /// </summary>
        internal CDtRecycleBinCommandManager()
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="i_logicViewModel">logicViewModel</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            // Every check and execute step dereferences this view model, so it has to be set
            // first.
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// 処理の実行可否をチェック
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンド</returns>
        public Boolean? CanExecute(CDtCommandParameter i_commandParameter)
        {
            Boolean? result = null;

            // A null parameter gives null, not false, in the same way as an unknown id.
            if (i_commandParameter == null)
            {
                return null;
            }

            if (DtCommandId.EmptyingRecycleBin.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteRecycleBinEmptyCommand(i_commandParameter);
            }
            else if (DtCommandId.RevertFiles.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteRecycleBinItemPutBackCommand(i_commandParameter);
            }
            else if (DtCommandId.RecycleBinFilter.Equals(i_commandParameter.Id))
            {
                result = this.canExecuteRecycleBinFilterCommand(i_commandParameter);
            }
            else
            {
                // An unknown id leaves the result null, which tells the caller this manager does
                // not handle it.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// コマンドを実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンド</returns>
        public Boolean? Execute(CDtCommandParameter i_commandParameter)
        {
            Boolean? result = null;

            if (i_commandParameter == null)
            {
                return null;
            }

            if (DtCommandId.EmptyingRecycleBin.Equals(i_commandParameter.Id))
            {
                result = this.executeRecycleBinEmptyCommand(i_commandParameter);
            }
            else if (DtCommandId.RevertFiles.Equals(i_commandParameter.Id))
            {
                result = this.executeRecycleBinItemPutBackCommand(i_commandParameter);
            }
            else if (DtCommandId.RecycleBinFilter.Equals(i_commandParameter.Id))
            {
                result = this.executeRecycleBinFilterCommand(i_commandParameter);
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// 実行コマンドを生成
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンドタイプ</param>
        /// <param name="i_args">引数</param>
        /// <returns>コマンド</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, Object[] i_args)
        {
            // No action commands are created through this interface; commands are built inside the
            // execute steps.
            return null;
        }

        /// <summary>
        /// コマンド管理クラスを返却
        /// </summary>
        /// <param name="i_subCommandManagerType">サブコマンド管理タイプ</param>
        /// <returns>コマンド</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // This manager has no sub-managers.
            return null;
        }

        /// <summary>
        /// ごみ箱を空にするのコマンドの実行可否をチェック
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：活性、false：非活性</returns>
        private bool canExecuteRecycleBinEmptyCommand(CDtCommandParameter i_commandParameter)
        {
            // Each check first gives way to the fax-library tab rule; when that rule disables the
            // menu, the command is off.
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            var list = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

            // Exactly one focused item decides by itself: the command is enabled only when that
            // item casts to CDtRecycleBin.
            if (list != null && list.Count == 1)
            {
                var recycleBin = list[0] as CDtRecycleBin;

                if (recycleBin != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (list != null && list.Count > 1)
            {
                return false;
            }
            else
            {
                // With no focused items, the selected navigation node decides. A plain recycle bin
                // enables the command, but a CDtCategoryRecycleBin does not.
                if (DtPaneType.Navigation.Equals(LogicViewModel.Agent.Browser.Status.CurrentPane))
                {
                    var treeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    if (treeItem != null)
                    {
                        var recycleBin = treeItem.ViewItem as CDtRecycleBin;
                        if (recycleBin != null && !(recycleBin is CDtCategoryRecycleBin))
                        {
                            return true;
                        }
                    }
                }

                // The same node test runs again without the pane condition, so a qualifying
                // selected node enables the command whichever pane is current.
                var treeItemFileList = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                if (treeItemFileList != null)
                {
                    var recycleBin = treeItemFileList.ViewItem as CDtRecycleBin;
                    if (recycleBin != null && !(recycleBin is CDtCategoryRecycleBin))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// ごみ箱を空にするのコマンドを実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功、false：失敗</returns>
        private bool executeRecycleBinEmptyCommand(CDtCommandParameter i_commandParameter)
        {
            var result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The check is repeated here, because Execute can be called without a prior
                // CanExecute.
                if (this.canExecuteRecycleBinEmptyCommand(i_commandParameter))
                {
                    var treeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                    // Even after the check passes, emptying needs a selected navigation node to
                    // locate the target.
                    if (treeItem == null)
                    {
                        return result;
                    }

                    CDtTreeItemViewModel targetTreeItem = null;

                    // GetType is compared exactly, so only these two concrete types count; a
                    // subclass of either would not match.
                    if (typeof(CDtRecycleBin).Equals(treeItem.ViewItem.GetType()) ||
                        typeof(CDtCategoryRecycleBin).Equals(treeItem.ViewItem.GetType()))
                    {
                        targetTreeItem = treeItem;
                    }
                    else
                    {
                        // If the selected node is not itself a recycle bin, only the direct
                        // children of its logical root are searched. The first child of either
                        // type is used; if none exists, the target stays null and nothing happens.
                        foreach (var child in treeItem.LogicalRootNode.ChildNodes)
                        {
                            if (typeof(CDtRecycleBin).Equals(child.ViewItem.GetType()) ||
                                typeof(CDtCategoryRecycleBin).Equals(child.ViewItem.GetType()))
                            {
                                targetTreeItem = child;
                                break;
                            }
                        }
                    }

                    if (targetTreeItem != null)
                    {
                        // Emptying proceeds only after the user answers Yes to MG_FLV_0024; any
                        // other answer leaves the result false.
                        if (DtMessageResult.Yes == CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow, CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0024")).MessageResult)
                        {
                            var command = new CDtFileDeleteRecycleItemsAllCommand(this.LogicViewModel, i_commandParameter, targetTreeItem);

                            // The return value of PushActionCommand becomes the result of Execute.
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                        }
                    }
                }

                // The result is false when the check failed, no target was found or the user
                // declined.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// ごみ箱アイテムを戻すのコマンドの実行可否をチェック
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：活性、false：非活性</returns>
        private bool canExecuteRecycleBinItemPutBackCommand(CDtCommandParameter i_commandParameter)
        {
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // Put-back is enabled only when at least one item has focus.
            var list = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

            if (list == null || list.Count == 0)
            {
                return false;
            }

            // The decision rests on the file list's parent node, not on the type of the focused
            // items; any node whose ViewItem is a CDtRecycleBin enables it.
            var parentItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.ViewItem;
            if (parentItem is CDtRecycleBin)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ごみ箱アイテムを戻すのコマンドを実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功、false：失敗</returns>
        private bool executeRecycleBinItemPutBackCommand(CDtCommandParameter i_commandParameter)
        {
            var result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Execution works on the parameter's TargetItems, not the focused list the check
                // used; a missing or empty list returns false with no command pushed.
                var list = i_commandParameter.TargetItems as IList;
                if (list == null || list.Count == 0)
                {
                    return result;
                }
                // The file list's parent node goes to the restore command as the tree item it
                // works in.
                var fileListParentNode = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                var command = this.getFileRestoreRecycleItemsCommand(i_commandParameter, fileListParentNode, list);

                result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// ごみ箱アイテムを戻すコマンドを返却する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="navigationPaneTreeItem">カテゴリ</param>
        /// <param name="list">選択したごみ箱アイテム一覧</param>
        /// <returns>ごみ箱アイテムを戻すコマンド</returns>
        private CDtFileRestoreRecycleItemsCommand getFileRestoreRecycleItemsCommand(CDtCommandParameter i_commandParameter, CDtTreeItemViewModel navigationPaneTreeItem, IList list)
        {
            return new CDtFileRestoreRecycleItemsCommand(LogicViewModel, i_commandParameter, navigationPaneTreeItem, list);
        }

        /// <summary>
        /// ファイル詳細検索をするのコマンドの実行可否をチェック
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：活性、false：非活性</returns>
        private bool canExecuteRecycleBinFilterCommand(CDtCommandParameter i_commandParameter)
        {
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                return false;
            }

            // Without a parent node for the file list, filtering is off.
            if (LogicViewModel.Agent.Browser.Status.FileListData.ParentNode == null)
            {
                return false;
            }

            // Filtering is offered only for a CDtCategoryRecycleBin, so a plain recycle bin never
            // enables it.
            var category = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode.ViewItem as CDtCategoryRecycleBin;
            if (category != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ファイル詳細検索をするを実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：成功、false：失敗</returns>
        private bool executeRecycleBinFilterCommand(CDtCommandParameter i_commandParameter)
        {
            var result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                var treeItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                if (treeItem == null)
                {
                    return result;
                }

                var category = treeItem.ViewItem as CDtCategoryRecycleBin;
                if (category == null)
                {
                    return result;
                }

                // The current FilterCondition is the dialog's only create option, so the dialog
                // opens with the filter already in use.
                var createOption = new Object[1] { category.FilterCondition };
                var dialogData = new CDtDialogData(LogicViewModel.Agent.OwnerWindow, null, null, createOption);

                var dialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtRecycleBinFilterSettingDialog), dialogData) as CDtRecycleBinFilterSettingDialog;
                var dialogResult = dialog.ShowDialog();

                // Only OK reloads the listing. The reload uses the dialog's FilterCondition on the
                // same parent node; a cancel returns false.
                if (DtBrowserDialogResult.OK.Equals(dialogResult))
                {
                    var command = new CDtRecycleBinItemListGetCommand(LogicViewModel, i_commandParameter, treeItem, dialog.FilterCondition);

                    result =this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
                }

                // The result is false unless the reload command was pushed and PushActionCommand
                // returned true.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }
    }
}
