/*
 * Starts the scan-settings worker from the input bar. The constructor creates a
 * CDtScanSettingBusinessWorker and subscribes two completion handlers, this class's first and then
 * the base class's. It also gives the worker the logic view model it needs to reach the dialog.
 * Execute only starts the worker asynchronously with no argument; reading, editing and saving the
 * settings all happen inside the worker.
 */
using System.Reflection;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 入力バー スキャン設定コマンド
    /// </summary>
    public class CDtScanSettingCommand : CDtScanActionCommandBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">論理ビューモデルクラス</param>
        /// <param name="i_commandParameter">パラメータ</param>
        public CDtScanSettingCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
            : base(i_logicViewModel, i_commandParameter)
        {
            // The worker, its handlers and its view model are set inside one try so the end log is
            // written even if any step throws.
            try
            {
                // Handlers subscribed to the same event run in subscription order, so this class's
                // handler always runs before the base-class handler.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // プロパティの設定
                this.WorkerProperty = new CDtScanSettingBusinessWorker();

                // ビジネスワーカー完了イベントハンドラ(自クラス)
                this.WorkerProperty.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.workerRunWorkerCompletedEventHandler);

                // ビジネスワーカー完了イベントハンドラ(基底クラス)
                this.WorkerProperty.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.WorkerCompletedEventHandler);

                // 論理ビューモデルクラスを設定
                ((CDtScanSettingBusinessWorker)this.WorkerProperty).LogicViewModel = i_logicViewModel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            // Each Execute reuses the worker created in the constructor rather than making a new
            // one.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // BackgroundWorker throws InvalidOperationException from RunWorkerAsync while a
                // run is still busy, so Execute cannot start a second run on top of one in
                // progress.
                this.WorkerProperty.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スキャン設定ビジネスワーカー処理完了イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void workerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // The completion result is not read here; whatever outcome the worker produced is left
            // to the base-class handler that runs next.
            try
            {
                // Only entry and exit are logged; the handler has no other effect.
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // The finally makes the exit log unconditional.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }
    } // _class CDtScanSettingCommand
} // _namespace Selnevel.elroVo.Browser.Command.Input
