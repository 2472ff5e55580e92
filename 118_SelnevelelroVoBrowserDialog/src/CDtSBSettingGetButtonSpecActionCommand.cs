/*
 * Runs a fetch of the ScanToSend button spec on a background worker while a modal communication
 * dialog is shown, then records the outcome for the caller. The constructor gives the base class a
 * new CDtSBSettingGetButtonSpecBusinessWorker and subscribes to its completion. Execute builds the
 * dialog with this class's cancel-click and closing handlers, starts the worker with the
 * registration information, and then blocks in ShowDialog. A user cancel or close goes through
 * communicationDialogClose, which requests cancellation. Completion closes the dialog, shows any
 * warning message and stores DetailData. Callers read DialogResult and AddButtonInfo after Execute
 * returns.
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
    /// SendToBox設定モジュールボタン・スペック取得アクションコマンドクラス
    /// </summary>
    // *****************************************************************************
    public class CDtSBSettingGetButtonSpecActionCommand : CDtSBSettingDialogActionCommandBase
    {
        #region プライベート変数

        /// <summary>
        /// 通信中ダイアログ
        /// </summary>
        private CDtCommunicationDialog m_communicationDialog;

        /// <summary>
        /// ダイアログリザルト
        /// </summary>
        private DtBrowserDialogResult m_dialogResult;

        /// <summary>
        /// 登録情報
        /// </summary>
        private CDtSBSettingRegisterInformation m_registerInformation;

        /// <summary>
        /// 追加ボタン情報
        /// </summary>
        private byte[] m_addButtonInfo;

        #endregion

        #region プロパティ

        /// <summary>
        /// ダイアログリザルトプロパティ
        /// </summary>
        public DtBrowserDialogResult DialogResult
        {
            // None until Execute runs. It becomes Cancel when the user cancels or closes before
            // completion, OK when completion happens first, and Alert whenever the completed
            // handler shows a warning message.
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
        /// <param name="i_registerInformation">登録情報</param>
        /// <param name="i_window">親ウインドウ</param>
        // *****************************************************************************
        public CDtSBSettingGetButtonSpecActionCommand(CDtSBSettingRegisterInformation i_registerInformation, Window i_window)
            : base(i_window, getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Subscribed once per instance, so the completion of the run started by Execute
                // reaches this command. BackgroundWorker raises RunWorkerCompleted on the context
                // that called RunWorkerAsync, which lets the handler close the dialog and show a
                // message box directly.
                Worker.RunWorkerCompleted += getButtonSpecWorkerRunWorkerCompletedEventHandler;

                m_registerInformation = i_registerInformation;
                // None means neither completion nor cancellation has happened yet.
                // communicationDialogClose acts only while the value is neither Cancel nor OK, so
                // this starting value lets the first cancel request through.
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
            // The worker must be started before ShowDialog because ShowDialog blocks this thread
            // until the dialog closes, either through the completed handler's Close call or
            // through the user. Execute therefore returns only after the dialog is gone.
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
                Worker.RunWorkerAsync(m_registerInformation);

                // ダイアログ表示
                m_communicationDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        // *****************************************************************************
        /// <summary>
        /// ボタンスキーマ情報取得メソッド
        /// </summary>
        /// <returns>ボタンスキーマ情報</returns>
        // *****************************************************************************
        public byte[] AddButtonInfo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Returns the value the completed handler stored from DetailData. It is null
                // before any completion, and it stays null after a run that ended in an alert,
                // because that path returns before assigning it.
                return m_addButtonInfo;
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
            // This handler does not close the dialog itself. It only routes the click to
            // communicationDialogClose, which requests cancellation.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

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
            // If this runs for the completed handler's own Close call, the result is already OK or
            // Cancel, so communicationDialogClose skips the cancel request.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                communicationDialogClose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        // *****************************************************************************
        /// <summary>
        /// ボタン・スペック取得ワーカーRunWorkerCompletedイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">終了イベント引数</param>
        // *****************************************************************************
        private void getButtonSpecWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // ダイアログのリザルト値を「OK」ボタン押下状態にする。
                if (m_dialogResult != DtBrowserDialogResult.Cancel)
                {
                    // OK is set before the dialog is closed so that communicationDialogClose,
                    // reached from the dialog handlers, finds OK and does not call CancelAsync on
                    // a finished worker. A Cancel chosen earlier by the user is kept.
                    m_dialogResult = DtBrowserDialogResult.OK;
                }

                // 通信中ダイアログを閉じる
                m_communicationDialog.Close();

                // ワーカー結果取得
                CDtResultData _resultData = e.Result as CDtResultData;

                // Alertが発生した場合アラート表示して終了
                if (DtResultType.Warning.Equals(_resultData.Result) && !String.IsNullOrEmpty(_resultData.ErrorMessage))
                {
                    // The business worker leaves Result as Warning with a message on every failure
                    // path: a missing spec, null payloads, decode, XML and network errors. Each of
                    // these surfaces here as a message box and an Alert result. A run that saw the
                    // cancel request reports Cancel and skips this branch.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(Window, _resultData.ErrorMessageData);
                    m_dialogResult = DtBrowserDialogResult.Alert;
                    // Only this path returns early. Cancelled and successful runs both continue to
                    // the DetailData assignment below.
                    return;
                }

                // 追加ボタン情報取得
                m_addButtonInfo = _resultData.DetailData as byte[];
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

                // Runs only while the result is neither Cancel nor OK, in practice on the first
                // cancel click or close before completion. Setting Cancel then makes later calls
                // skip the block. CancelAsync only raises the worker's CancellationPending flag.
                // The shown DoWork handler reads that flag in its finally block and reports
                // Cancel, without stopping the device call early.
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
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "m_dialogResult=[{0}]", m_dialogResult);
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
            // Static because a constructor initializer cannot call instance members. Each command
            // instance gets its own new worker.
            return new CDtSBSettingGetButtonSpecBusinessWorker();
        }

        #endregion
    }
}
