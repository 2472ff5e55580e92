/*
 * Shows the receiving-folder settings through a business worker that runs in the background, then
 * applies the result when it completes. Execute first records the current show-working-folder
 * setting. It then attaches this class's completion handler ahead of the base class's handler and
 * starts the worker. The handler ignores a cancelled result and shows the worker's error message
 * on failure. On success it refreshes the main window's working-folder display, and when that
 * setting went from off to on in the main browser, it also asks the document monitor window to
 * update through the agent's BeginInvoke.
 */
namespace Selnevel.elroVo.Browser.Command.Input
{
    using System;
    using System.ComponentModel;

    using Selnevel.iW.Common.Library.Log;

    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// 受取フォルダ設定画面表示アクションのコマンドクラス
    /// </summary>
    public class CDtReceiveFolderSettingActionCommand 
        : CDtSBSettingActionCommandBase
    {
        /// <summary>
        /// 受取フォルダ表示設定状態（変更前）
        /// </summary>
        private bool m_oldWorkingFolderDisplayState;

        /// <summary>
        /// 受取フォルダ設定画面表示アクションのコマンドクラス
        /// </summary>
        /// <param name="i_logicViewModel">
        /// ロジックビューモデルクラス
        /// </param>
        /// <param name="i_commandParameter">
        /// コマンドパラメータクラス
        /// </param>
        public CDtReceiveFolderSettingActionCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter)
            :
            base(
            i_logicViewModel,
            i_commandParameter,
            getBusinessWorker()
            )
        {
        }

        /// <summary>
        /// アクションコマンド実行実装
        /// </summary>
        public override void Execute()
        {
            // バックグラウンド処理完了イベントハンドラを設定
            // 【受取フォルダ設定画面表示アクション】

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + CIwLogger.WORD_DOT
                    + CIwLogger.GetMethodName("Execute"),
                    null, null);

                //受取フォルダ表示設定状態（変更前）保持
                m_oldWorkingFolderDisplayState
                    = CDtUserSettings.SystemSettingXmlDocument.ShowWorkingFolder;
                // The setting must be recorded before the worker starts, so the completion handler
                // can compare the values before and after. Handlers run in the order they were
                // added, so this class's handler sees the result before the base class's handler
                // does.
                Worker.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(
                    receiveFolderSettingRunWorkerCompletedEventHandler);

                // 【親クラス処理】
                Worker.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler
                    (WorkerCompletedEventHandler);

                // バックグラウンド処理実行
                Worker.RunWorkerAsync();
            }
            finally
            {
                // The end log is written as soon as the worker has been started, not when it
                // finishes.
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + CIwLogger.WORD_DOT
                    + CIwLogger.GetMethodName("Execute"),
                    null, null);
            }
        }

        /// <summary>
        /// バックグラウンド処理生成
        /// </summary>
        /// <returns>
        /// バックグラウンド処理オブジェクト
        /// </returns>
        private static CDtSBSettingBusinessWorkerBase getBusinessWorker()
        {
	    // Each action command gets its own new worker, which the base constructor receives.
	    return new CDtReceiveFolderSettingBusinessWorker();
        }
        
        /// <summary>
        /// 受取フォルダ設定画面表示アクションの
        /// バックグラウンド処理完了イベントハンドラ
        /// </summary>
        /// <param name="sender">
        /// イベントソース
        /// </param>
        /// <param name="e">
        /// イベント引数
        /// </param>
        private void receiveFolderSettingRunWorkerCompletedEventHandler(
            object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + CIwLogger.WORD_DOT
                    + CIwLogger.GetMethodName(
                    "receiveFolderSettingRunWorkerCompletedEventHandler"),
                    null, null);

                // バックグラウンド処理結果
                CDtResultData data = e.Result as CDtResultData;

                // バックグラウンド処理結果が取消の場合
                if (DtResultType.Cancel.Equals(data.Result))
                {
                    // A cancelled result changes nothing and shows no message.
                    return;
                }

                // バックグラウンド処理結果が失敗の場合
                if (DtResultType.Failure.Equals(data.Result))
                {
                    // メッセージボックスを表示する
                    if (null
                        != LogicViewModel.Agent.OwnerWindow)
                    {
                        // The message box is skipped when the agent has no owner window. Its
                        // content is the error data carried in the worker's result.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(
                            LogicViewModel.Agent.OwnerWindow,
                            data.ErrorMessageData);
                    }
                }
                // バックグラウンド処理結果が成功の場合
                else if (DtResultType.Success.Equals(data.Result))
                {
                    // 受取フォルダ表示設定状態をメインウィンドウに表示する
                    CDtMainWindowUserSettings.UpdateWorkingFolderShown(
                        LogicViewModel);

                    //受取フォルダ表示設定状態（変更後）
                    bool newWorkingFolderDisplayState
                        = CDtUserSettings.SystemSettingXmlDocument.ShowWorkingFolder;

                    //受取フォルダON（変更後）の場合
                    if (m_oldWorkingFolderDisplayState.Equals(false)
                        && newWorkingFolderDisplayState.Equals(true))
                    {
                        //メインブラウザの場合
                        if (DtBrowserType.MainBrowser.Equals(LogicViewModel.Agent.Browser.Type))
                        {
                            // This runs only on a change from hidden to shown in the main browser,
                            // and only when the main browser controller supplies the delegate. The
                            // delegate is invoked asynchronously through the agent with the
                            // arguments null, true and the Check update type.
                            Delegate delegateId = LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
                            //委譲の情報が存在する場合
                            if (null != delegateId)
                            {
                                //再取得を促す
                                LogicViewModel.Agent.BeginInvoke(delegateId, new object[]
                                {
                                    null,
                                    true,
                                    DtNewArrivalUpdateDataTypes.Check
                                });
                            }
                        }
                    }
                }
            }
            finally
            {
                // Written whichever branch was taken, including the early return on cancel.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + CIwLogger.WORD_DOT
                    + CIwLogger.GetMethodName(
                    "receiveFolderSettingRunWorkerCompletedEventHandler"),
                    null, null);
            }
        }
    }
}
