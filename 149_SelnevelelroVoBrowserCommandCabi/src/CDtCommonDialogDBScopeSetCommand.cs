/*
 * Starts the crawl-scope update as a cabinet action command that runs a plugin-provided background
 * worker and reports its outcome. Before the base constructor runs, getBusinessWorker fetches the
 * worker from the navigation-pane plugin point, packs run arguments from the dialog parameters and
 * browser state into RunWorkerArgument, and enables cancellation. The constructor then attaches
 * the completion handler and Execute starts the worker asynchronously. When the work finishes, the
 * handler shows any error message and passes the result back to the dialog's callback. A wait
 * cursor is shown while the command runs.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet {
    // ------------------------------------------------------------
    /// <summary>DBManager クロールスコープ設定ダイアログを開くコマンド</summary>
    // ------------------------------------------------------------
    public class CDtCommonDialogDBScopeSetCommand : CDtCabinetActionCommandBase {
        // ------------------------------------------------------------
        /// <summary>CDtCommonDialogDBScopeSetCommand のコンストラクタ</summary>
        // ------------------------------------------------------------
        public CDtCommonDialogDBScopeSetCommand(
            CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneTreeItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneTreeItem, getBusinessWorker(i_logicViewModel, i_commandParameter)) {
            // The worker passed to the base constructor is reached back through Worker and cast to
            // BackgroundWorker so the completion handler can be attached.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                ((BackgroundWorker)this.Worker).RunWorkerCompleted += new RunWorkerCompletedEventHandler(commonDialogDBScopeSetBusinessWorkerCompletedEventHandler);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Command execution
        // ------------------------------------------------------------
        /// <summary>コマンド実行処理</summary>
        // ------------------------------------------------------------
        public override void Execute() {
            // RunWorkerAsync is called with no argument because the inputs were already stored on
            // the worker's RunWorkerArgument; calling Execute again while the worker is still busy
            // makes RunWorkerAsync throw InvalidOperationException.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // バックグラウンド処理を開始
                ((BackgroundWorker)this.Worker).RunWorkerAsync();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region processing after completing DBManager end setting crawl scope processing
        // ------------------------------------------------------------
        /// <summary>[BackgroundWorker] DBManagerクロールスコープ設定終了処理完了時イベントハンドラ</summary>
        ///
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">イベント引数</param>
        // ------------------------------------------------------------
        private void commonDialogDBScopeSetBusinessWorkerCompletedEventHandler(Object sender, RunWorkerCompletedEventArgs e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                var result = e.Result as CDtResultData;
                // If the browser window is closing when the work finishes, any outcome, even an
                // error, becomes Cancel so no message box is raised.
                if (LogicViewModel.ActionCommandInvoker.IsWindowClosing) {
                    result.Result = DtResultType.Cancel;
                }

                // A message box appears only for outcomes other than Success and Cancel, using the
                // error message data filled in by the worker's catch blocks.
                if (!DtResultType.Success.Equals(result.Result) && !DtResultType.Cancel.Equals(result.Result)) {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                }

                // The dialog callback runs for every outcome, Cancel included, but only when the
                // command parameter carries CDtCommonDialogArgs.
                var args = this.CommandParameter as CDtCommandParameter<CDtCommonDialogArgs>;
                if (args != null) {
                    args.Args.RunWorkerCompletedHandeler(result);
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
        #endregion

        #region Generation BackGroundWorker

        // ------------------------------------------------------------
        /// <summary>BackGroundWorker パラメータ 生成処理</summary>
        ///
        /// <param name="i_logicViewModel">CDtLogicViewModel オブジェクト</param>
        /// <param name="i_commandParameter">コマンド引数</param>
        /// <returns>BackgroundWorker</returns>
        // ------------------------------------------------------------
        private static CDtCabinetBusinessWorkerBase getBusinessWorker(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                var args = i_commandParameter as CDtCommandParameter<CDtCommonDialogArgs>;
                // Without dialog args or selected paths no worker is created and null is handed to
                // the base constructor.
                if (args == null || args.Args == null || args.Args.SelectedPaths == null) {
                    return null;
                }

                // プラグインマネージャーからバックグラウンドワーカーを取得
                var plugInManager = i_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
                // The plugin point is chosen by the SetDBManagerCrawlScope enum value under the
                // "CabinetPlugIn" name; Convert.ToInt32 returns that same integer.
                const int pointNo = (int)(DtBusinessWorkerType.SetDBManagerCrawlScope);
                var backGroundWorker = plugInManager.GetBusinessWorker("CabinetPlugIn", Convert.ToInt32(pointNo, System.Threading.Thread.CurrentThread.CurrentCulture)) as IDtBrowserBackgroundWorker;

                // Argument order is: logic view model, root view item of the selected node or
                // null, owner window info, first selected path or an empty string, then the file
                // name or null. The null and empty placeholders keep each slot at the same index
                // whether or not a value exists.
                var runWorkerArguments = new Collection<object>();
                runWorkerArguments.Add(i_logicViewModel);
                if (i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode != null) {
                    runWorkerArguments.Add(i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode.RootNode.ViewItem);
                }
                else {
                    runWorkerArguments.Add(null);
                }
                runWorkerArguments.Add(new CDtBrowserDialogOwnerWindowInfo(i_logicViewModel.Agent.OwnerWindow));
                // Only the first selected path is passed; with paths "A" and "B", slot 3 gets "A".
                if (0 < args.Args.SelectedPaths.Count) {
                    runWorkerArguments.Add(args.Args.SelectedPaths[0]);
                }
                else {
                    runWorkerArguments.Add(String.Empty);
                }

                string fileName = null;
                // The file name is filled in only for a CommonDialogOpen browser; for any other
                // browser type slot 4 stays null.
                if (DtBrowserType.CommonDialogOpen.Equals(i_logicViewModel.Agent.Browser.Type)) {
                    fileName = args.Args.FileName;
                }

                runWorkerArguments.Add(fileName);

                backGroundWorker.RunWorkerArgument = runWorkerArguments;

                // Set whether it supports the cancellation of the BackgroundWorker
                var backGroundWorker2 = backGroundWorker as CDtCabinetBusinessWorkerBase;
                // The worker is cast to the cabinet base type to turn on
                // WorkerSupportsCancellation before it is returned to the base constructor.
                backGroundWorker2.WorkerSupportsCancellation = true;

                return backGroundWorker2;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region Command Overrides

        // ------------------------------------------------------------
        /// <summary>
        /// Get a value which defines a mouse cursor when the item command of
        /// navigation pane is performing.
        /// </summary>
        /// <returns>
        /// A value which defines a mouse cursor when the item command of
        /// navigation pane is performing.
        /// </returns>
        // ------------------------------------------------------------
        public override Cursor ExecutingMouseCursor {
            get {
                // Shown as the wait cursor while the background update runs.
                return Cursors.Wait;
            }
        }
        #endregion
    }
}
