/*
 * Runs the device-authentication worker in the background while a modal communicating dialog is
 * shown, then turns the worker's result into a dialog result for the caller. The constructor hooks
 * the worker's completion handler. Execute creates the dialog with cancel and closing handlers,
 * starts the worker with the registration information and blocks in ShowDialog. A Cancel click and
 * window closing both go through communicationDialogClose, which requests worker cancellation once
 * and marks the result Cancel. The completion handler closes the dialog and, unless the run was
 * cancelled, reads the authentication types and the result type to choose OK, Private or Alert.
 * Callers read DialogResult and DeviceAuthType after Execute returns.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Dialog
{
    // *****************************************************************************
    /// <summary>
    /// SendToBox設定モジュール機器認証アクションコマンドクラス
    /// (<see cref="CDtSBSettingCredentialBusinessWorker"/> を通信中ダイアログを表示して実行する)
    /// </summary>
    // *****************************************************************************
    public class CDtSBSettingCredentialActionCommand : CDtSBSettingDialogActionCommandBase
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
        /// ログオンダイアログに渡す機器の認証方式一覧
        /// </summary>
        private CDtDeviceAuthType[] m_deviceAuthTypes;

        #endregion

        #region プロパティ

        /// <summary>
        /// ダイアログリザルトプロパティ
        /// </summary>
        public DtBrowserDialogResult DialogResult
        {
            // None before the run. Cancel when the user cancels or closes the communicating window
            // before the worker finishes. OK when the worker logged on. Private when no logon was
            // tried and the user has to log on in the logon dialog. Alert when an error message
            // has been shown.
            get { return m_dialogResult; }
        }

        #endregion

        #region パブリック メソッド

        // *****************************************************************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_registerInformation">登録情報</param>
        /// <param name="i_window">親ウインドウ</param>
        // *****************************************************************************
        public CDtSBSettingCredentialActionCommand(CDtSBSettingRegisterInformation i_registerInformation, Window i_window)
            : base(i_window, getBusinessWorker())
        {
            // The worker comes from getBusinessWorker through the base constructor, so Worker is
            // already set when this body runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Hooked here, not in Execute, so the handler is attached before any run can
                // start.
                Worker.RunWorkerCompleted += credentialWorkerRunWorkerCompletedEventHandler;

                m_registerInformation = i_registerInformation;
                // Starts as None. Both communicationDialogClose and the completion handler test
                // this value to tell a running, cancelled or finished run apart.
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
            // The dialog instance is stored before RunWorkerAsync, so the completion handler and
            // the cancel path can always reach m_communicationDialog. ShowDialog then blocks until
            // the dialog is closed, and that Close is called only from the completion handler.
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

                // 処理の実行 (ワーカーは登録情報を引数に取る)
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
        /// 機器の認証方式一覧取得メソッド
        /// </summary>
        /// <returns>ログオンダイアログで選択できる認証方式の一覧。ワーカーが返さなかった場合は null</returns>
        // *****************************************************************************
        public CDtDeviceAuthType[] DeviceAuthType()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Stays null when the run was cancelled, because the completion handler returns
                // before assigning it. It is also null when the worker's DetailData is not a
                // CDtDeviceAuthType array.
                return m_deviceAuthTypes;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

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

                // communicationDialogClose does not close the dialog. It asks the worker to stop
                // and disables the button, and the dialog closes when the worker completes.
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

                // This handler also runs when the completion handler calls Close. By then the
                // result is already OK or Cancel, so communicationDialogClose changes nothing.
                // e.Cancel is never set here, so the window always closes.
                communicationDialogClose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        // *****************************************************************************
        /// <summary>
        /// 機器認証ワーカーRunWorkerCompletedイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">終了イベント引数</param>
        // *****************************************************************************
        private void credentialWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // OK is set before Close so that the Closing raised by Close does not turn a
                // finished run into a cancel. A Cancel set earlier by the user is kept.
                if (m_dialogResult != DtBrowserDialogResult.Cancel)
                {
                    m_dialogResult = DtBrowserDialogResult.OK;
                }

                // 通信中ダイアログを閉じる
                m_communicationDialog.Close();

                // After a cancel the worker's result is not read at all, so DeviceAuthType keeps
                // returning whatever it held before.
                if (m_dialogResult == DtBrowserDialogResult.Cancel)
                {
                    return;
                }

                // ワーカー結果取得
                CDtResultData _resultData = e.Result as CDtResultData;

                // 認証方式一覧取得 (ログオンダイアログで選択させる)
                m_deviceAuthTypes = _resultData.DetailData as CDtDeviceAuthType[];

                // On Success the result stays OK, as set above.
                if (DtResultType.Success.Equals(_resultData.Result))
                {
                    // 自動でログオンできた
                    return;
                }

                // None means the worker did not try to log on. Private tells the caller to open
                // the logon dialog, which can offer the types returned by DeviceAuthType.
                if (DtResultType.None.Equals(_resultData.Result))
                {
                    // ログオンを試みなかったので、ログオンダイアログで認証させる
                    m_dialogResult = DtBrowserDialogResult.Private;
                    return;
                }

                // エラーの場合はアラート表示して終了
                if (!String.IsNullOrEmpty(_resultData.ErrorMessage))
                {
                    // The message box appears only when the worker supplied error text. Every
                    // result type other than Success and None becomes Alert, whether or not a
                    // message was shown.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(Window, _resultData.ErrorMessageData);
                }
                m_dialogResult = DtBrowserDialogResult.Alert;
            }
            finally
            {
                // The final result is written to the end log on every path, including the early
                // returns.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "m_dialogResult=[{0}]", m_dialogResult);
            }
        }

        #endregion

        #region プライベート メソッド

        // *****************************************************************************
        /// <summary>
        /// 通信中ダイアログを閉じるプライベートメソッド
        /// </summary>
        // *****************************************************************************
        private void communicationDialogClose()
        {
            // Disabling the Cancel button stops further clicks. Closing the window still reaches
            // this method, but the result is then already Cancel and the request is ignored.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Acts only on the first request while the worker is still running.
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
            // Static because it is called in the base constructor call, where instance members
            // cannot be used yet. Each command gets its own new worker.
            return new CDtSBSettingCredentialBusinessWorker();
        }

        #endregion
    }
}
