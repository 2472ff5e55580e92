/*
 * Starts the recycle-bin deletion as a queued action command and reacts when it finishes. The base
 * class gets a fresh CDtFileDeleteFromRecycleBusinessWorker. The constructor keeps the item list
 * and tree node, and it subscribes the completion handler to that worker. The five-argument
 * constructor runs the four-argument one first, then sets the worker's IsRemoveMedia flag. Execute
 * hands the kept list to the worker. On completion the handler shows the error message, or it
 * pushes a command that reloads the recycle-bin listing for the kept tree node.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ごみ箱内ファイル消去のコマンド
    /// </summary>
    public class CDtFileDeleteFromRecycleCommand : CDtCabinetActionCommandBase
    {
        /// <summary>アイテムリスト</summary>
        private IList<IDtViewItemInfo> m_list;

        /// <summary>属性アイテム</summary>
        private CDtTreeItemViewModel m_selectedTreeItem;

        /// <summary>ごみ箱内ファイル消去コマンドのconstructor</summary>
        /// <param name="i_logicViewModel">logicViewModel</param>
        /// <param name="i_commandParameter">commandParameter</param>
        /// <param name="i_parentNavigationTreeItem">親階層のアイテム</param>
        /// <param name="i_list">アイテムリスト</param>
        public CDtFileDeleteFromRecycleCommand(
            CDtLogicViewModel i_logicViewModel, 
            CDtCommandParameter i_commandParameter, 
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            IList<IDtViewItemInfo> i_list) : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The list is kept until Execute, because the worker only receives it as its
                // DoWork argument.
                m_list = i_list;
                m_selectedTreeItem = i_parentNavigationTreeItem;
                // The business worker subscribes only DoWork, so this subscription is what brings
                // the outcome back to the command.
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.cabinetFileDeleteFromRecycleWorkerRunWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>ごみ箱内ファイル消去コマンドのconstructor</summary>
        /// <param name="i_logicViewModel">logicViewModel</param>
        /// <param name="i_commandParameter">commandParameter</param>
        /// <param name="i_parentNavigationTreeItem">親階層のアイテム</param>
        /// <param name="i_list">アイテムリスト</param>
        /// <param name="i_isRemoveMedia">メディアを削除するかを保持するフラグ</param>
        public CDtFileDeleteFromRecycleCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            IList<IDtViewItemInfo> i_list,
            Boolean i_isRemoveMedia) : this(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_list)
        {
            (this.Worker as CDtFileDeleteFromRecycleBusinessWorker).IsRemoveMedia = i_isRemoveMedia;
        }

        /// <summary>このコマンドを実行</summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // RunWorkerAsync returns at once; the deletion runs in the worker's DoWork handler
                // with m_list as e.Argument. A second call while the worker is still busy throws
                // InvalidOperationException.
                this.Worker.RunWorkerAsync(m_list);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>バックグラウンド処理の完了時の処理</summary>
        /// <param name="sender">object型</param>
        /// <param name="e">RunWorkerCompletedEventArgs型</param>
        private void cabinetFileDeleteFromRecycleWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The worker's finally always stores a CDtResultData, so this cast relies on that.
                var result = e.Result as CDtResultData;

                // On error the message box is shown and the method returns, so the listing is not
                // reloaded.
                if (DtResultType.Error.Equals(result.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    return;
                }

                // On success the recycle-bin listing for the same tree node is fetched again, so
                // the view drops the deleted items.
                var command = new CDtRecycleBinItemListGetCommand(LogicViewModel, CommandParameter, m_selectedTreeItem, true);
                this.LogicViewModel.ActionCommandInvoker.PushActionCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>ビジネスワーカーの設定</summary>
        /// <returns>BusinessWorkerのスーパークラス</returns>
        private static CDtFileDeleteFromRecycleBusinessWorker getBusinessWorker()
        {
            // This is a static method because it runs inside the base-constructor call, before any
            // instance member can be used.
            return new CDtFileDeleteFromRecycleBusinessWorker();
        }

        /// <summary>処理中のマウスカーソル</summary>
        public override Cursor ExecutingMouseCursor
        {
            // The wait cursor is shown while the command runs.
            get { return Cursors.Wait; }
        }
    }
}
