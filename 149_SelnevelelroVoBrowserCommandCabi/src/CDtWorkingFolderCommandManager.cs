/*
 * Routes the circular-comment edit command for working-folder items. It returns true or false for
 * that command id and null for a null parameter or any other id. InitializeMember must set
 * LogicViewModel before CanExecute or Execute is used, because both read its Agent. The check
 * allows the command only outside edit mode, only when the fax library helper does not disable it,
 * and only when every focused item is a working-folder item transferred by scan. Execute repeats
 * the check, collects the selected file-list items into a
 * CDtWorkingFolderItemCircularCommentEditCommand and hands it to the action command invoker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Forms;

using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ワーキングフォルダの各種コマンドを管理するクラス
    /// </summary>
    public class CDtWorkingFolderCommandManager : IDtCommandManager
    {
        #region 共通メソッド

        /// <summary>
        /// ロジック側ビューモデルを取得または設定します。
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// CDtWorkingFolderCommandManagerクラスのインスタンスを初期化します。
        /// </summary>
        internal CDtWorkingFolderCommandManager()
            : base()
        {
            // Internal and empty: the instance cannot be used until InitializeMember supplies the
            // logic view model.
            return;
        }

        /// <summary>
        /// 必要な情報を初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">サイド / ビューモデルクラスのオブジェクト</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// 各種コマンドが実行できるかどうかを判定します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>定義されたコマンドのときはtrue/falseを返し、該当コマンドがない場合はnullを返す</returns>
        public bool? CanExecute(CDtCommandParameter i_commandParameter)
        {
            bool? result = null;

            // A null parameter is neither handled nor refused, so null is returned.
            if (null == i_commandParameter)
            {
                return null;
            }

            // Only CircularCommentEdit is handled here; null from the default branch means this
            // manager does not own the command.
            switch (i_commandParameter.Id)
            {
                case DtCommandId.CircularCommentEdit:
                    result = canExecuteCircularCommentEditCommand(i_commandParameter);
                    break;
                default:
                    result = null;
                    break;
            }

            return result;
        }

        /// <summary>
        /// 各種コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>定義されたコマンドのときはtrue/falseを返し、該当コマンドがない場合はnullを返す</returns>
        public bool? Execute(CDtCommandParameter i_commandParameter)
        {
            bool? result = null;

            if (null == i_commandParameter)
            {
                return null;
            }

            // Same dispatch as CanExecute, so both methods agree on which ids this manager owns.
            switch (i_commandParameter.Id)
            {
                case DtCommandId.CircularCommentEdit:
                    result = executeCircularCommentEditCommand(i_commandParameter);
                    break;
                default:
                    result = null;
                    break;
            }

            return result;
        }

        /// <summary>
        /// コマンドの種類（アクション、サブアクション、ユーザーアクション）を取得します。
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンド種別</param>
        /// <param name="i_args">アクション種別に渡す引数（アクション種別に応じて形式が異なるので注意）</param>
        /// <returns>アクションコマンド</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // Returns null for every input, because this manager supplies no action commands.
            return null;
        }

        /// <summary>
        /// サブコマンド管理クラスのインスタンスを取得します。
        /// </summary>
        /// <param name="i_subCommandManagerType">Manager種別</param>
        /// <returns>サブコマンド管理クラスのインスタンス</returns>
        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // Returns null for every input, because this manager has no sub-managers.
            return null;
        }

        #endregion 共通メソッド

        #region Execute/CanExecuteメソッド

        /// <summary>
        /// CanExecuteメソッド情報（CircularCommentEditCommand）
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行できるかどうか</returns>
        /// <remarks>念の為、冗長なチェック処理も残しておく。</remarks>
        private bool canExecuteCircularCommentEditCommand(CDtCommandParameter i_commandParameter)
        {
            if (null == i_commandParameter)
            {
                return false;
            }

            // [UC221] 編集モードの場合,実行しない
            if (CDtCabinetCheckCommon.IsEditMode(LogicViewModel))
            {
                // Edit mode blocks the command before the selection is examined.
                return false;
            }

            // ファックス受信確認一覧/ファックス履歴の場合,実行しない
            if (CDtFaxLibraryCommon.IsFaxLibraryTabSelectedMenuDisable(LogicViewModel, i_commandParameter))
            {
                // The fax reception list and fax history tabs disable the command, as decided by
                // the fax library helper.
                return false;
            }

            bool canExecute = true;
            // The check reads the focused items from the agent, while execution reads
            // Status.SelectedFileListItems.
            Collection<IDtViewItemInfo> selectedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(LogicViewModel.Agent);

            // A null or empty selection gives false; otherwise every item must pass, and the first
            // item that fails stops the loop.
            if ((null != selectedItems) && (selectedItems.Count > 0))
            {
                foreach (IDtViewItemInfo selectedItem in selectedItems)
                {
                    if (selectedItem != null)
                    {
                        CDtWorkingFolderItem workingFolderItem = selectedItem as CDtWorkingFolderItem;
                        if (workingFolderItem != null)
                        {
                            // Example: two scanned working-folder items give true, while a scanned
                            // item followed by one with another transfer type gives false at the
                            // second item.
                            if (workingFolderItem.TransferType.Equals(DtTransferType.SCAN) == true)
                            {
                                // 共通記載で有効となっている条件なので、そちらを信用する。
                                continue;
                            }
                            else
                            {
                                canExecute = false;
                                break;
                            }
                        }
                        else
                        {
                            // A non-null item that is not a working-folder item also blocks the
                            // command.
                            canExecute = false;
                            break;
                        }
                    }
                    else
                    {
                        canExecute = false;
                        break;
                    }
                }
            }
            else
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>
        /// Executeメソッド情報（CircularCommentEditCommand）
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行結果</returns>
        private bool executeCircularCommentEditCommand(CDtCommandParameter i_commandParameter)
        {
            // Stays false when the parameter is null or the check fails, and the end log in
            // finally reports this value.
            bool result = false;

            try
            {
                //組込みログ開始
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (null == i_commandParameter)
                {
                    return result;
                }

                // The check is repeated so nothing is queued when its conditions no longer hold at
                // execution time.
                if (canExecuteCircularCommentEditCommand(i_commandParameter))
                {
                    // The target is the navigation node that is selected at execution time.
                    CDtTreeItemViewModel targetNavigationTreeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    IList targetWorkingFolderItems = new List<CDtWorkingFolderItem>();

                    // Each selected item is cast with as and added in selection order.
                    foreach (IDtViewItemInfo viewItem in LogicViewModel.Agent.Browser.Status.SelectedFileListItems)
                    {
                        CDtWorkingFolderItem workingFolderItem = viewItem as CDtWorkingFolderItem;
                        targetWorkingFolderItems.Add(workingFolderItem);
                    }

                    CDtWorkingFolderItemCircularCommentEditCommand circularCommentEditCommand
                        = new CDtWorkingFolderItemCircularCommentEditCommand(
                            LogicViewModel, i_commandParameter, targetNavigationTreeItem, targetWorkingFolderItems);
                    // The result is whatever the invoker reports for queuing the command.
                    result = LogicViewModel.ActionCommandInvoker.PushActionCommand(circularCommentEditCommand);
                }

                return result;
            }
            finally
            {
                //組込みログ終了
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        #endregion Execute/CanExecuteメソッド
    }
}
