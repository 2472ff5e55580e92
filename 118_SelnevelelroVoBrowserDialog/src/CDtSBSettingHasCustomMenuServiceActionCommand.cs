/*
 * Runs the CDtSBSettingHasCustomMenuServiceBusinessWorker for one IP address behind a modal
 * communication dialog and turns its outcome into a dialog result. The constructor gives the base
 * class that worker and subscribes to its completion. Execute starts the worker with the address
 * and a true flag, then blocks in ShowDialog. A user cancel or close goes through
 * communicationDialogClose, which requests cancellation. Completion closes the dialog and shows a
 * message box when the worker reports a warning with text. No worker data is kept, so callers read
 * only DialogResult after Execute returns.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Dialog
{
    // *****************************************************************************
    /// <summary>
    /// SendToBox設定モジュール保有サービス確認アクションコマンドクラス
    /// </summary>
    // *****************************************************************************
    public class CDtSBSettingHasCustomMenuServiceActionCommand : CDtSBSettingDialogActionCommandBase
    {
        #region プライベート変数

        /// <summary>
        /// 通信中ダイアログ
        /// </summary>
        private CDtCommunicationDialog m_communicationDialog;

        /// <summary>
        /// 登録対象IPアドレス
        /// </summary>
        private string m_ipAddress;

        /// <summary>
        /// ダイアログリザルト
        /// </summary>
        private DtBrowserDialogResult m_dialogResult;

        #endregion

        #region プロパティ

        /// <summary>
        /// ダイアログリザルトプロパティ
        /// </summary>
        public DtBrowserDialogResult DialogResult
        {
            // None until Execute runs. It becomes Cancel after a user cancel or close before
            // completion, OK when completion comes first, and Alert when completion showed a
            // warning message.
            get { return m_dialogResult; }
        }

        #endregion

        // ================================
        //  パブリック メソッド
        // ================================

        #region パブリック メソッド

        // *****************************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ipAddress">登録対象IPアドレス</param>
        /// <param name="i_window">親ウインドウ</param>
        // *****************************************************************************
        public CDtSBSettingHasCustomMenuServiceActionCommand(string i_ipAddress, Window i_window)
            : base(i_window, getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Subscribed once per instance. BackgroundWorker raises the event on the context
                // that called RunWorkerAsync, so the handler can close the dialog and show a
                // message box directly.
                Worker.RunWorkerCompleted += hasCustomMenuServiceWorkerRunWorkerCompletedEventHandler;
                m_ipAddress = i_ipAddress;

                m_dialogResult = DtBrowserDialogResult.None;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        // *****************************************************************************
        /// <summary>
        /// アクションコマンド実行メソッド
        /// </summary>
        // *****************************************************************************
        public override void Execute()
        {
            // The worker receives a two-element object array, the address then true. It is started
            // before ShowDialog because ShowDialog blocks until the dialog is closed, either by
            // the completed handler or by the user.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // コマンドパラメータの生成
                CDtDialogData _dialogData = new CDtDialogData(Window, null, null, new object[] {
                    new RoutedEventHandler(communicationDialogCancelButtonClickEventHandler),
                    new CancelEventHandler(communicationDialogClosingEventHandler)
                });

                // ダイアログのインスタンス生成
                m_communicationDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCommunicationDialog), _dialogData) as CDtCommunicationDialog;

                // 処理の実行
                Worker.RunWorkerAsync(new object[] { m_ipAddress, true });

                // ダイアログ表示
                m_communicationDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        // ================================
        //  イベント ハンドラ
        // ================================

        #region イベント ハンドラ

        // *****************************************************************************
        /// <summary>
        /// 通信中ダイアログキャンセルボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">ルーティングイベント引数</param>
        // *****************************************************************************
        private void communicationDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Does not close the dialog itself. It only routes the click to
                // communicationDialogClose, which requests cancellation.
                communicationDialogClose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        // *****************************************************************************
        /// <summary>
        /// 通信中ダイアログClosingイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">キャンセルイベント引数</param>
        // *****************************************************************************
        private void communicationDialogClosingEventHandler(object sender, CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // If this runs for the completed handler's own Close call, the result is already
                // OK or Cancel, so communicationDialogClose skips the cancel request.
                communicationDialogClose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        // *****************************************************************************
        /// <summary>
        /// 保有サービス確認ワーカーRunWorkerCompletedイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">終了イベント引数</param>
        // *****************************************************************************
        private void hasCustomMenuServiceWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // ダイアログのリザルト値を「OK」ボタン押下状態にする。
                if (m_dialogResult != DtBrowserDialogResult.Cancel)
                {
                    // OK is set before Close so that communicationDialogClose, reached from the
                    // dialog handlers, does not request cancellation of a finished worker. An
                    // earlier Cancel is kept.
                    m_dialogResult = DtBrowserDialogResult.OK;
                }

                // 通信中ダイアログを閉じる
                m_communicationDialog.Close();

                // ワーカー結果の確認
                CDtResultData _resultData = e.Result as CDtResultData;

                // アラートのエラーメッセージが空でなかった場合
                if (DtResultType.Warning.Equals(_resultData.Result) && !String.IsNullOrEmpty(_resultData.ErrorMessage))
                {
                    // アラートの表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(Window, _resultData.ErrorMessageData);
                    // Only a Warning result with a non-empty message raises the alert. Any other
                    // result leaves the OK or Cancel set above.
                    m_dialogResult = DtBrowserDialogResult.Alert;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        // ================================
        //  プライベート メソッド
        // ================================

        #region プライベート メソッド

        // *****************************************************************************
        /// <summary>
        /// 通信中ダイアログを閉じるプライベートメソッド
        /// </summary>
        // *****************************************************************************
        private void communicationDialogClose()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Acts only while the result is neither Cancel nor OK, in practice on the first
                // cancel click or close before completion. Setting Cancel at the end makes later
                // calls do nothing. CancelAsync only raises the worker's CancellationPending flag.
                if ((m_dialogResult != DtBrowserDialogResult.Cancel) && (m_dialogResult != DtBrowserDialogResult.OK))
                {
                    // ワーカーにキャンセルを要求する
                    Worker.CancelAsync();

                    // ウィンドウのキャンセルボタンを押せないようにする
                    m_communicationDialog.CancelButton.IsEnabled = false;

                    // ダイアログのリザルト値を「×ボタン押下状態」にする。
                    m_dialogResult = DtBrowserDialogResult.Cancel;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        // *****************************************************************************
        /// <summary>
        /// 業務ワーカー取得のスタティックメソッド
        /// </summary> 
        /// <returns>業務ワーカー</returns>
        // *****************************************************************************
        private static CDtSBSettingDialogBusinessWorkerBase getBusinessWorker()
        {
            // Static because the constructor's base initializer calls it before the instance
            // exists. Each command gets its own worker.
            return new CDtSBSettingHasCustomMenuServiceBusinessWorker();
        }

        #endregion
    }
}
