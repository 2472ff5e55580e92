/*
 * Runs a folder auto-execution action for one target on a background business worker, then
 * refreshes the browser UI. The constructor creates the worker with the suspend-status flag,
 * resolves the UI agent from the command parameter and attaches the progress and completion
 * handlers. Execute must hand the stored target and agent to that worker before starting it. A
 * progress report of 100 rebuilds the file list for the navigation item. On completion an error
 * result is shown in a message box; otherwise focus may move to the file list.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// フォルダ登録自動実行コマンドクラスです。
    /// </summary>
    public class CDtFolderAutoExecutionCommand : CDtCabinetActionCommandBase, IDtSearchResultActionCommand
    {

        #region フィールド変数 

        /// <summary>
        /// Target received by the constructor. It reaches the worker only in Execute, so the worker
        /// has no target until Execute runs.
        /// </summary>
        private IDtAutoExecutionTargetViewItem m_autoExecutionTargetViewItem = null;

        #endregion

        #region プロパティ

        /// <summary>
        /// 実行エージェントを取得、設定します。
        /// </summary>
        public CDtUIAgent ExecuteAgent
        {
            // Assigned once in the constructor from the command parameter. Execute and the
            // completion handler reuse it to reach browser status and focus.
            get; set;
        }

        /// <summary>
        /// 処理中カーソル。
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            get { return Cursors.Wait; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// フォルダ登録自動実行コマンドクラスコンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジック情報</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">親ディレクトリ</param>
        /// <param name="i_autoExecutionTargetViewItem">自動実行対象</param>
        /// <param name="i_isChangeSuspendStatus">停止状態を変更するか</param>
        public CDtFolderAutoExecutionCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem, IDtAutoExecutionTargetViewItem i_autoExecutionTargetViewItem, bool i_isChangeSuspendStatus)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, (CDtCabinetBusinessWorkerBase)getBusinessWorker(i_isChangeSuspendStatus))
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Runs only when the argument is null, passing it to ValidateArgument; a non-null
                // view model skips the check.
                if (i_logicViewModel == null) { i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel"); }

                ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, i_commandParameter);
                m_autoExecutionTargetViewItem = i_autoExecutionTargetViewItem;

                // The handlers are attached once per command instance, so they are in place before
                // Execute starts the worker.
                this.Worker.ProgressChanged += new ProgressChangedEventHandler(folderAutoExecutionWorkerProgressChangedEventHandler);
                this.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(folderAutoExecutionWorkerRunWorkerCompletedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// コマンド実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Custom sort is synchronised for the current navigation item before the worker
                // starts, so the background work sees the agent's current sort.
                CDtItemSortCommon.SyncCustomSort(ExecuteAgent, this.NavigationTreeItem);
                (this.Worker as CDtFolderAutoExecutionBusinessWorker).AutoExecutionTargetViewItem = this.m_autoExecutionTargetViewItem;
                (this.Worker as CDtFolderAutoExecutionBusinessWorker).ExecuteAgent = ExecuteAgent;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 進捗通知イベントです。
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">イベントデータ</param>
        private void folderAutoExecutionWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only a report of exactly 100 triggers a refresh. Intermediate percentages are
                // ignored, so the list is rebuilt once per run rather than once per step.
                if (e.ProgressPercentage == 100)
                {
                    UpdateNaviFileListObservableCollection(this.NavigationTreeItem, false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ビジネスロジック完了イベントです。
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">イベントデータ</param>
        private void folderAutoExecutionWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                CDtResultData resultInfo = e.Result as CDtResultData;

                // An error result is shown with its own message data and the handler returns
                // early. On failure neither the pane switch nor ChangeCanExecute happens.
                if (DtResultType.Error.Equals(resultInfo.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultInfo.ErrorMessageData);
                    return;
                }

                // Focus moves to the file list only when no navigation item has focus and at least
                // one file is selected. For example, with zero selected files the current pane
                // stays as it is.
                if (CDtCabinetGetListCommon.GetNavigationFocusedItem(ExecuteAgent) == null
                    && ExecuteAgent.Browser.Status.SelectedFileListItems.Count > 0)
                {
                    CDtLogicViewModelUtility.SetCurrentPane(ExecuteAgent, DtPaneType.FileList);
                }

                CDtUIAgent.ChangeCanExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method(Private)
        /// <summary>
        /// Static because it is called in the base-constructor initializer, where instance members
        /// cannot yet be used.
        /// </summary>
        private static CDtFolderAutoExecutionBusinessWorker getBusinessWorker(bool i_isChangeSuspendStatus)
        {
            //ビジネスロジックの作成
            return new CDtFolderAutoExecutionBusinessWorker(i_isChangeSuspendStatus);
        }
        #endregion

    }
}
