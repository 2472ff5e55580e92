/*
 * Shows the custom tab management dialog modally, wrapped in a begin/end pair of custom tab edit
 * calls on the facade access agent. If the begin call returns false, a message box is shown
 * instead and false is returned. The dialog view-model is initialized before display and
 * terminated after the window closes. Exceptions are logged and rethrown, and the return value is
 * logged on every exit.
 */
using System;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Binder.Editor.View.Dialog;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// カスタムタブ管理ダイアログの実行処理を提供するクラスです。
    /// </summary>
    public static class CDtCustomTabManagementDialogExecutor
    {
        /// <summary>
        /// カスタムタブ管理ダイアログを表示します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーステータス情報を保持しているView-Modelです。</param>
        /// <returns>カスタムタブ管理ダイアログの表示に成功した場合は<see langword="true"/>、それ以外の場合は<see langword="false"/>。</returns>
        public static bool Execute(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCustomTabManagementDialogExecutor." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_binderStatusViewModel);

                if (null == i_binderStatusViewModel)
                {
                    // The exception is logged here, then caught by the outer catch below, logged
                    // again and rethrown.
                    ArgumentNullException ex = new ArgumentNullException("i_binderStatusViewModel");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }

                if (i_binderStatusViewModel.GetFacadeAccessAgent().BeginCustomTabDataEdit())
                {
                    // Once the begin call has returned true, EndCustomTabDataEdit runs even if
                    // view-model setup, ShowDialog or Terminate throws.
                    try
                    {
                        var dialogViewModel = new CDtCustomTabManagementDialogViewModel(i_binderStatusViewModel);
                        dialogViewModel.Initialize();

                        var customDialogWindow = new CDtCustomTabManagementDialogView
                        {
                            DataContext = dialogViewModel,
                            Owner = CDtUIUtility.GetCurrentThreadWindow(),
                        };
                        customDialogWindow.ShowDialog();
                        // True means the dialog was shown and closed, whatever its DialogResult;
                        // that value is only logged.
                        result = true;

                        CDtDefines.Logger.LogCommand(false, customDialogWindow.GetType().FullName, "Result[{0}]", customDialogWindow.DialogResult);

                        // Skipped if ShowDialog throws, although the end edit call below still
                        // runs.
                        dialogViewModel.Terminate();
                    }
                    finally
                    {
                        i_binderStatusViewModel.GetFacadeAccessAgent().EndCustomTabDataEdit();
                    }
                }
                else
                {
                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0235");
                }

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtCustomTabManagementDialogExecutor." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }

            return result;
        }
    }
}
