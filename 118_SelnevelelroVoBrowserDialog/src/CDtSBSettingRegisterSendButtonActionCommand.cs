/*
 * Handles the register button: starts a background worker on the registration data and shows a
 * modal communication dialog while it runs. The dialog's cancel button and closing event both go
 * to one helper, which requests worker cancellation once. The dialog stays open while the worker
 * is busy. The completion handler closes it, shows any error and fixes the final DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Log = Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 登録ボタン押下時の処理
    /// </summary>
    public class CDtSBSettingRegisterSendButtonActionCommand : CDtSBSettingDialogActionCommandBase
    {
        /// <summary>
        /// コミュニケーションダイアログ
        /// </summary>
        private CDtCommunicationDialog m_communicationDialog;

        /// <summary>
        /// ダイアログ結果
        /// </summary>
        private DtBrowserDialogResult m_dialogResult;

        /// <summary>
        /// Get dialog result.
        /// </summary>
        public DtBrowserDialogResult DialogResult
        {
            // Close until the worker finishes or the user cancels. After that it is Cancel, OK or
            // FATAL, as set by the handlers below.
            get { return m_dialogResult; }
        }

        /// <summary>
        /// 登録・保留情報
        /// </summary>
        private CDtSBSettingRegisterInformation m_registerInformation;

        /// <summary>
        /// getBusinessWorker runs in the base initializer, so each command gets a new register
        /// worker before its own body runs.
        /// </summary>
        public CDtSBSettingRegisterSendButtonActionCommand(CDtSBSettingRegisterInformation i_registerInformation, Window i_window)
            : base(i_window, getBusinessWorker())
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
                // Subscribing in the constructor gives one subscription per command, however many
                // times Execute is called.
                Worker.RunWorkerCompleted += registerSendButtonWorkerRunWorkerCompletedEventHandler;

                m_registerInformation = i_registerInformation;

                // Close is the starting state. communicationDialogClose treats anything other than
                // Cancel or OK as still cancellable.
                m_dialogResult = DtBrowserDialogResult.Close;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                // The handlers are passed as dialog constructor arguments, so the dialog's cancel
                // button and closing event call back into this command.
                var constructorParameters = new object[] { new RoutedEventHandler(communicationDialogCancelButtonClickEventHandler), new System.ComponentModel.CancelEventHandler(communicationDialogClosingEventHandler) };
                var dialogData = new CDtDialogData(Window, null, null, constructorParameters);

                m_communicationDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCommunicationDialog), dialogData) as CDtCommunicationDialog;

                // The worker must start before ShowDialog, which blocks this thread until the
                // dialog closes. Only the completion handler closes it normally.
                Worker.RunWorkerAsync(m_registerInformation);
                m_communicationDialog.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// コミュニケーションダイアログのキャンセルボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース。コミュニケーションダイアログのキャンセルボタンのインスタンスを想定。つまりnullはガードしない。</param>
        /// <param name="e">イベントデータ。RoutedEventArgsを想定</param>
        private void communicationDialogCancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                // コミュニケーションダイアログを閉じる
                communicationDialogClose();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// コミュニケーションダイアログのクローズイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース。コミュニケーションダイアログのインスタンスを想定。つまりnullはガードしない。</param>
        /// <param name="e">イベントデータ。CancelEventArgsを想定。</param>
        private void communicationDialogClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                // コミュニケーションダイアログを閉じる
                communicationDialogClose();

                // The dialog stays open until the worker completes; the completion handler closes it.
                e.Cancel = Worker.IsBusy;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ワーカー終了イベントハンドラ
        /// </summary>
        private void registerSendButtonWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (m_dialogResult != DtBrowserDialogResult.Cancel)
                {
                    m_dialogResult = DtBrowserDialogResult.OK;
                }

                // At this point m_dialogResult is OK or Cancel, so the closing handler requests no
                // cancellation. The worker is also no longer busy, so the close is not vetoed.
                m_communicationDialog.Close();

                var executionResult = e.Result as CDtResultData;
                // Only Failure with a non-empty message shows an error, so a Cancel result shows
                // nothing. If the user cancelled but the worker still reported Failure with a
                // message, the box is shown and the result ends as FATAL.
                if (DtResultType.Failure.Equals(executionResult.Result) && !string.IsNullOrEmpty(executionResult.ErrorMessage))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(Window, executionResult.ErrorMessageData);
                    m_dialogResult = DtBrowserDialogResult.FATAL;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// コミュニケーションダイアログを閉じる
        /// </summary>
        private void communicationDialogClose()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name));

                // The cancel click and the Closing event can both arrive, and only the first one
                // requests cancellation. Once the result is OK, nothing is cancelled.
                if (m_dialogResult != DtBrowserDialogResult.Cancel && m_dialogResult != DtBrowserDialogResult.OK)
                {
                    Worker.CancelAsync();

                    // Disabling the button stops further clicks while the worker winds down.
                    m_communicationDialog.CancelButton.IsEnabled = false;
                    m_dialogResult = DtBrowserDialogResult.Cancel;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Log.CIwLogger.GetMethodName(System.Reflection.MethodBase.GetCurrentMethod().Name), "m_dialogResult=[{0}]", m_dialogResult);
            }
        }

        /// <summary>
        /// Static so the constructor can call it in its base initializer, before the instance is
        /// usable.
        /// </summary>
        private static CDtSBSettingDialogBusinessWorkerBase getBusinessWorker()
        {
            return new CDtSBSettingRegisterSendButtonBusinessWorker();
        }
    }
}
