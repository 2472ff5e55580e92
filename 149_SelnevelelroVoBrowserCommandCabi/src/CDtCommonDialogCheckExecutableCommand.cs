/*
 * Wraps the existence-check worker in an action command for the common dialogs. Construction gets
 * the worker from the cabinet plug-in, loads it with positional arguments from the command
 * parameter and the browser state, and attaches a completion handler. Execute only starts the
 * worker. On completion the result is turned into Cancel if the window is closing, a message box
 * is shown for real errors, and the result is passed to the callback carried in the dialog
 * arguments.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// CDtCommonDialogCheckExecutableCommandクラスです。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtCommonDialogCheckExecutableCommand : CDtCabinetActionCommandBase
    {
        #region デフォルトコンストラクタ

        /// <summary>
        /// デフォルトコンストラクタです。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックviewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationPaneTreeItem">親のナビゲーションウインドウのアイテム</param>
        public CDtCommonDialogCheckExecutableCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker(i_logicViewModel, i_commandParameter))
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // This subscription runs after the base constructor has received the worker from
                // getBusinessWorker. That is why the helper is static and called in the base
                // initializer.
                this.Worker.RunWorkerCompleted += this.commonDialogCheckExecutableBusinessWorkerCompletedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion デフォルトコンストラクタ

        #region 実装メソッド

        /// <summary>
        /// ActionCommandの実行をします。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // This returns at once. The check runs in DoWork, and the completion handler is
                // raised when it finishes.
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion 実装メソッド

        #region privateメソッド

        /// <summary>
        /// CommonDialogCheckExecutableBusinessWorkerの実行が完了した後に動く共通処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">非同期操作が完了したときの処理</param>
        private void commonDialogCheckExecutableBusinessWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtResultData resultData = e.Result as CDtResultData;

                // Marking the result Cancel while the window is closing suppresses the message box
                // below. The dialog callback still receives the result.
                if (this.LogicViewModel.ActionCommandInvoker.IsWindowClosing)
                {
                    // ウィンドウが閉じられた場合
                    resultData.Result = DtResultType.Cancel;
                }

                // Only results that are neither Success nor Cancel show the error message stored
                // by the worker.
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    if (!DtResultType.Cancel.Equals(resultData.Result))
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                    }
                }

                CDtCommandParameter<CDtCommonDialogArgs> dialogParam = this.CommandParameter as CDtCommandParameter<CDtCommonDialogArgs>;

                // The callback runs for every outcome, whether success, error or cancel, whenever
                // the parameter carries CDtCommonDialogArgs.
                if (dialogParam != null)
                {
                    dialogParam.Args.RunWorkerCompletedHandeler(resultData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 割り当てるBusinessWorkerを返します
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>割り当てるBusinessWorker</returns>
        private static CDtCabinetBusinessWorkerBase getBusinessWorker(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // No worker is created, and null is returned, unless the parameter is a
                // CDtCommandParameter<CDtCommonDialogArgs> with at least one selected path.
                CDtCommandParameter<CDtCommonDialogArgs> commandParameter = i_commandParameter as CDtCommandParameter<CDtCommonDialogArgs>;

                // パラメータが不正なら処理を中断
                if (commandParameter == null || commandParameter.Args == null || commandParameter.Args.SelectedPaths == null || commandParameter.Args.SelectedPaths.Count < 1)
                {
                    return null;
                }

                // The worker is looked up in the cabinet plug-in by the numeric value of the
                // CommonDialogCheckExecutable enum member.
                CDtNavigationPanePlugInPointManager plugInPointManager = i_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();

                // 数字に変換
                int businessWorkerId = Convert.ToInt32(DtBusinessWorkerType.CommonDialogCheckExecutable, System.Threading.Thread.CurrentThread.CurrentCulture);

                // プラグインからBusinessWorkerを取得する
                IDtBrowserBackgroundWorker worker = plugInPointManager.GetBusinessWorker("CabinetPlugIn", businessWorkerId) as IDtBrowserBackgroundWorker;

                // RunWorkerArgument 配列にして渡す
                Collection<object> workerArguments = new Collection<object>();
                // The five items are added in the exact order the worker reads them by index.
                // Inserting or reordering an item shifts every later slot.
                workerArguments.Add(i_logicViewModel);
                // The root node's view item is passed here; the worker casts it to IDtRootItemInfo
                // to connect it and to resolve the cabinet.
                workerArguments.Add(i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem);
                workerArguments.Add(new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow));

                // Only the first selected path is checked; any further selections are ignored.
                workerArguments.Add(commandParameter.Args.SelectedPaths[0]);

                string fileName = null;

                // The file name is filled in only for the file-open dialog. For every other
                // browser type, slot 4 holds null.
                if (DtBrowserType.CommonDialogOpen.Equals(i_logicViewModel.Agent.Browser.Type))
                {
                    // ファイルブラウザダイアログの場合のみファイル名を取得
                    fileName = commandParameter.Args.FileName;
                }

                workerArguments.Add(fileName);

                worker.RunWorkerArgument = workerArguments;

                CDtCabinetBusinessWorkerBase businessWorker = worker as CDtCabinetBusinessWorkerBase;

                // This lets the invoker cancel the running check through CancelAsync.
                businessWorker.WorkerSupportsCancellation = true;

                return businessWorker;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion privateメソッド

        #region プロパティ

        /// <summary>
        /// 実行中のマウスカーソルの形状を取得します。
        /// </summary>
        public override Cursor ExecutingMouseCursor
        {
            // The wait cursor is shown while the command runs.
            get { return Cursors.Wait; }
        }

        #endregion プロパティ
    }
}
