/*
 * Shows the custom tab dialog modally in response to a messenger message and returns the outcome
 * through the message's callback. The view model carried in the message body is initialized before
 * the dialog is built. It is always terminated afterwards, even when showing the dialog throws.
 * Its Result becomes the message response, and the callback then runs with the same message.
 */
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// カスタムタブ管理ダイアログのメッセンジャー(ShowDialogMessanger)が送るメッセージを受けて、
    /// カスタムタブダイアログを表示し、結果をメッセージの応答としてコールバックへ返すアクション。
    /// </summary>
    public class CDtShowCustomTabDialogAction : TriggerAction<DependencyObject>
    {
        #region 定数
        /// <summary>クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtShowCustomTabDialogAction";
        #endregion

        #region protected メソッド
        /// <summary>
        /// メッセージ本体(CDtCustomTabDialogViewModel)をデータコンテキストとしてカスタムタブダイアログを
        /// モーダル表示し、ビューモデルの結果(保存時のみ設定される)を応答に設定してコールバックを呼び出します。
        /// </summary>
        /// <param name="i_parameter">CDtMessageEventArgs</param>
        protected override void Invoke(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Invoke", "Argument1 = {0}", new object[] { i_parameter });

                CDtMessageEventArgs args = i_parameter as CDtMessageEventArgs;
                // A missing argument or message returns quietly, so no callback is invoked.
                if (args == null || args.Message == null)
                {
                    return;
                }

                CDtCustomTabDialogViewModel viewModel = args.Message.Body as CDtCustomTabDialogViewModel;
                if (viewModel == null)
                {
                    // A body of the wrong type throws before the view model is used, so neither
                    // Initialize nor the callback runs.
                    throw new ArgumentException("message body is not CDtCustomTabDialogViewModel", "i_parameter");
                }

                // Initialize is outside the inner try, so if it throws, Terminate is not called.
                viewModel.Initialize();
                try
                {
                    CDtCustomTabDialogView dialog = new CDtCustomTabDialogView();
                    dialog.DataContext = viewModel;
                    dialog.Owner = args.Message.OwnerWindow;
                    bool? dialogResult = dialog.ShowDialog();
                    // The dialog's own result is only logged; the response comes from the view
                    // model, not from this value.
                    CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", dialogResult);

                    // 保存されなかった場合、Resultはnullのまま
                    args.Message.Response = viewModel.Result;
                }
                finally
                {
                    // Terminate runs before the callback, so the callback sees the response on the
                    // message after the view model has been terminated.
                    viewModel.Terminate();
                }

                // When there is no callback, the response is only stored on the message.
                if (args.Callback != null)
                {
                    args.Callback(args.Message);
                }
            }
            finally
            {
                // Because of the outer try, the end entry is logged on every exit path, including
                // the early return and exceptions.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Invoke", null);
            }
        }
        #endregion
    }
}
