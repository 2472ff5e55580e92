/*
 * Routes the two cabinet command ids, DocumentDrawerConnect and DocumentDrawerBreakaway, to
 * availability checks and to the connect and disconnect action commands. Every other id, and a
 * null parameter, returns null from both CanExecute and Execute. InitializeMember must set
 * LogicViewModel before either is used, because both read it. Execution targets the currently
 * selected navigation node, not an item carried in the parameter. Commands are pushed onto the
 * ActionCommandInvoker, and its return value becomes the result. Before a disconnect, a search
 * running against the same cabinet is cancelled.
 */
using System;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// コマンドマネージャクラスです。
    /// </summary>
    public class CDtCabinetOperationCommandManager : IDtCommandManager
    {
        #region フィールド

        #endregion

        #region プロパティ

        /// <summary>
        /// ロジックビューモデルを取得もしくは設定します。
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        internal CDtCabinetOperationCommandManager() { }

        /// <summary>
        /// インスタンス化したクラスに変数を設定します。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        public void InitializeMember(CDtLogicViewModel i_logicViewModel)
        {
            this.LogicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// コマンドを実行できるか否かを取得します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンドを実行できるか否か</returns>
        public Nullable<bool> CanExecute(CDtCommandParameter i_commandParameter)
        {
            // Null means this manager has no answer. True or false comes only from the shared
            // connect/disconnect check.
            Nullable<bool> ret = null;
            if (i_commandParameter == null)
            {
                return null;
            }
            // Example: a parameter with Id DocumentDrawerConnect checks with i_isConnect true,
            // DocumentDrawerBreakaway with false, and any other Id yields null.
            if (DtCommandId.DocumentDrawerConnect.Equals(i_commandParameter.Id))
            {
                ret = this.canExecuteCabinetConnectDisconnectCommand(i_commandParameter, true);
            }
            else if (DtCommandId.DocumentDrawerBreakaway.Equals(i_commandParameter.Id))
            {
                ret = this.canExecuteCabinetConnectDisconnectCommand(i_commandParameter, false);
            }
            else
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行できるか否か</returns>
        public Nullable<bool> Execute(CDtCommandParameter i_commandParameter)
        {
            // Like CanExecute, this returns null for a null parameter or an unhandled id. For the
            // two handled ids it returns whether the command was queued.
            Nullable<bool> ret = null;
            if (i_commandParameter == null)
            {
                return null;
            }

            if (DtCommandId.DocumentDrawerConnect.Equals(i_commandParameter.Id))
            {
                ret = this.executeCabinetConnectCommand(i_commandParameter);
            }
            else if (DtCommandId.DocumentDrawerBreakaway.Equals(i_commandParameter.Id))
            {
                ret = this.executeCabinetDisconnectCommand(i_commandParameter);
            }
            else
            {
                ret = null;
            }

            return ret;
        }
        /// <summary>
        /// ActionCommandを取得します。
        /// </summary>
        /// <param name="i_actionCommandType">アクションコマンドタイプ</param>
        /// <param name="i_args">アクションコマンドの引数</param>
        /// <returns>アクションコマンドのインスタンス</returns>
        public IDtActionCommandInvokable GetActionCommand(DTActionCommandType i_actionCommandType, object[] i_args)
        {
            // Always returns null; this manager hands out no action commands by type.
            return null;
        }

        public IDtCommandManager GetSubCommandManager(DtCommandManagerType i_subCommandManagerType)
        {
            // Always returns null; there are no sub-managers.
            return null;
        }

        #region privateメソッド
        /// <summary>
        /// キャビネットのコネクトコマンド可否と、その際に必要となるエラーメッセージの表示を行う
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_isConnect">コネクトの場合はtrue、ディスコネクトの場合はfalse</param>
        /// <returns>コマンドを実行できるか否か</returns>
        internal bool canExecuteCabinetConnectDisconnectCommand(CDtCommandParameter i_commandParameter, bool i_isConnect)
        {
            // Delegates to the shared utility with this manager's LogicViewModel, so that model
            // must already be set.
            return CDtCabinetCommandUtility.CanExecuteCabinetConnectDisconnectCommand(this.LogicViewModel, i_commandParameter, i_isConnect);
        }

        /// <summary>
        /// キャビネットのコネクトコマンドを実行します
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行できるか否か</returns>
        private bool executeCabinetConnectCommand(CDtCommandParameter i_commandParameter)
        {
            // Availability is checked again here because Execute can be called without a prior
            // CanExecute.
            if (this.canExecuteCabinetConnectDisconnectCommand(i_commandParameter, true))
            {
                CDtTreeItemViewModel treeItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                if (treeItem == null)
                {
                    return false;
                }
                // Connect needs the selected node to be a root item; anything else returns false
                // without queuing.
                if (!(treeItem.ViewItem is IDtRootItemInfo))
                {
                    return false;
                }
                CDtCabinetConnectCommand cabinetConnectCommand = new CDtCabinetConnectCommand(this.LogicViewModel, i_commandParameter, treeItem);
                // The command is queued rather than run directly; the invoker's result is
                // returned.
                return this.LogicViewModel.ActionCommandInvoker.PushActionCommand(cabinetConnectCommand);
            }
            return false;
        }

        /// <summary>
        /// キャビネットのディスコネクトコマンドを実行します
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行できるか否か</returns>
        private bool executeCabinetDisconnectCommand(CDtCommandParameter i_commandParameter)
        {
            if (this.canExecuteCabinetConnectDisconnectCommand(i_commandParameter, false))
            {
                // Unlike connect, disconnect does not require the node to be a root item.
                CDtTreeItemViewModel treeItem = this.LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                if (treeItem == null)
                {
                    return false;
                }

                CDtUIAgent searchAgent = this.LogicViewModel.GetTargetAgent(DtBrowserType.Search);

                if (searchAgent != null)
                {
                    var treeViewModel = CDtSearchManagerCommon.GetExecutedSearchPlaceTreeItem(searchAgent);

                    // A search is cancelled only when a search window exists, a search is running,
                    // and the searched place resolves to a tree item.
                    if (CDtLogicViewModel.Listener.GetIsSearching(this.LogicViewModel) && treeViewModel != null)
                    {
                        string cabinetAddress = treeViewModel.RootNode.ViewItem.Address;
                        // Addresses are compared case-insensitively, so "CabA" and "caba" count as
                        // the same cabinet and its search is cancelled.
                        if (treeItem.RootNode.ViewItem.Address.Equals(cabinetAddress, StringComparison.OrdinalIgnoreCase))
                        {
                            var searchTypesCol = new System.Collections.ObjectModel.Collection<Type>();
                            searchTypesCol.Add(typeof(IDtSearchActionCommand));
                            // Only running commands implementing IDtSearchActionCommand are
                            // cancelled, and this happens before the disconnect is queued.
                            this.LogicViewModel.ActionCommandInvoker.CancelExecutingActionCommand(searchTypesCol, null, DtActionCommandRunFromType.FromMainWindow);
                        }
                    }
                }

                CDtCabinetDisconnectCommand cabinetDisconnectCommand = new CDtCabinetDisconnectCommand(this.LogicViewModel, i_commandParameter, treeItem);
                // The invoker's return value tells whether the disconnect was accepted.
                return this.LogicViewModel.ActionCommandInvoker.PushActionCommand(cabinetDisconnectCommand);
            }
            return false;
        }
        #endregion
        #endregion
    }
}
