/*
 * Static helpers used by output commands to show dialogs and to cancel preview downloads. They
 * show the password and auto check-in dialogs, manage a copy dialog's lifetime, show a conversion
 * error dialog with or without an error type, and cancel preview downloads aimed at a folder
 * address. The copy dialog is created in one call and shown or closed in others, so the caller
 * keeps the Window between those calls; the show and close calls ignore any window that is not a
 * copy dialog. The error dialogs are built inside a delegate run through the agent's Invoke, and
 * these methods log function start and end in finally blocks.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 出力アクションのユーティリティクラスです。メッセージに依存するメソッドも含みます。
    /// </summary>
    public static class CDtOutputCommandUtility
    {
        #region フィールド

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private static object s_lockObject = new object();

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// パスワード入力ダイアログを表示する
        /// * ダイアログはスレッドセーフではないため、このメソッドもスレッドアンセーフです。
        /// </summary>
        /// <param name="i_fileName">ダイアログ表示対象ファイル名</param>
        /// <param name="i_ownerWindowInfo">ダイアログの表示オーナー情報</param>
        /// <returns>入力されたパスワード</returns>
        public static string InputPasswordDialog(string i_fileName, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo)
        {
            // With no owner info no dialog is shown and null is returned. Null is also returned on
            // cancel, so callers cannot tell the two cases apart.
            if (i_ownerWindowInfo != null)
            {
                CDtInputPasswordDialog inputPasswordDialog = new CDtInputPasswordDialog(i_ownerWindowInfo.OwnerWindow, i_fileName, DtInputPasswordDialogType.None);
                inputPasswordDialog.ShowDialog();
                // A null or false DialogResult both fall through to the null return.
                if (inputPasswordDialog.DialogResult != null && (bool)inputPasswordDialog.DialogResult)
                {
                    return inputPasswordDialog.Password;
                }
            }
            return null;
        }

        /// <summary>
        /// 自動チェックインダイアログを表示する
        /// * ダイアログはスレッドセーフではないため、このメソッドもスレッドアンセーフです。
        /// </summary>
        /// <param name="i_ownerWindowInfo">ダイアログの表示オーナー情報</param>
        /// <param name="i_fileName">編集したファイル名</param>
        /// <param name="i_autoCheckInDialogType">ダイアログ種別</param>
        /// <param name="i_undoCheckoutManagement">保存しない(チェックアウト取り消し)を選べるかどうか</param>
        /// <returns>選択結果</returns>
        public static DtBrowserDialogResult ShowAutoCheckInDialog(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_fileName, DtAutoCheckInDialogType i_autoCheckInDialogType, bool i_undoCheckoutManagement)
        {
            // The dialog reads file name, message format, dialog type and whether discarding is
            // allowed from its individual data, in this order.
            var userData = new object[]
            {
                System.IO.Path.GetFileName(i_fileName),
                CDtBrowserLocalizeData.Instance.GetProperty("GL_ACI_0001_0001"),
                i_autoCheckInDialogType,
                i_undoCheckoutManagement
            };
            // No title or second argument is given; the dialog relies on the user data above.
            var dialogData = new CDtDialogData(i_ownerWindowInfo, null, null, userData);
            var autoCheckInDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtAutoCheckInDialog), dialogData) as CDtAutoCheckInDialog;
            // The dialog's own result value is returned unchanged to the caller.
            return autoCheckInDialog.ShowDialog();
        }

        /// <summary>
        /// コピーダイアログを作成する。
        /// </summary>
        /// <param name="i_ownerWindowInfo">コピーダイアログのオーナーウインドウ情報</param>
        /// <param name="i_fileName">コピー元ファイル名</param>
        /// <returns>作成結果</returns>
        public static Window CreateCopyDialog(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_fileName)
        {
            // Only the leaf name is shown, so "dir/a.pdf" becomes "a.pdf". The remaining elements
            // are passed as positional user data.
            var userData = new object[]
            {
                System.IO.Path.GetFileName(i_fileName),
                false,
                null,
                null,
                CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0008")
            };
            Window copyDialog = null;
            // Shared lock, used only here, so concurrent callers create copy dialogs one at a
            // time. The dialog is created but not shown; the caller passes it to the show handler.
            lock (s_lockObject)
            {
                var copyDialogData = new CDtDialogData(i_ownerWindowInfo,
                     CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0009"), null, userData);
                copyDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), copyDialogData) as CDtCopyDialog;
            }
            return copyDialog;
        }

        /// <summary>
        /// コピーダイアログを表示する
        /// </summary>
        /// <param name="i_window">ダイアログオブジェクト</param>
        public static void ShowCopyDialogHandle(Window i_window)
        {
            try
            {
                // Start and end logging wrap the body, and the end entry is written in finally
                // even if showing the dialog throws.
                CDtDefines.Logger.LogLocalFunctionStart("CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowCopyDialogHandle"));

                var copyDialog = i_window as CDtCopyDialog;
                // A null window or a window of another type is ignored without error.
                if (copyDialog != null)
                {
                    // ShowDialog blocks the calling thread until the dialog is closed, for example
                    // through the close handler.
                    copyDialog.ShowDialog();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowCopyDialogHandle"));
            }
        }

        /// <summary>
        /// コピーダイアログを閉じます
        /// </summary>
        /// <param name="i_window">ダイアログオブジェクト</param>
        public static void CloseCopyDialogHandle(Window i_window)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtOutputCommandUtility." + CIwLogger.GetMethodName("CloseCopyDialogHandle"));

                var copyDialog = i_window as CDtCopyDialog;
                if (copyDialog != null)
                {
                    // Like the show handler, this only acts on a copy dialog and ignores other
                    // windows.
                    copyDialog.Close();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOutputCommandUtility." + CIwLogger.GetMethodName("CloseCopyDialogHandle"));
            }
        }

        /// <summary>
        /// 変換エラーダイアログを表示する。
        /// </summary>
        /// <param name="i_logicViewModel">論理コアオブジェクト</param>
        /// <param name="i_copyDialog">コピーダイアログ</param>
        /// <param name="i_resultErrorList">エラー情報リスト</param>
        public static void ShowConvertErrorDialog(CDtLogicViewModel i_logicViewModel, Window i_copyDialog, Collection<CDtImportFile> i_resultErrorList)
        {
            try
            {
                // ローカル関数の開始 ログ
                CDtDefines.Logger.LogLocalFunctionStart("CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowConvertErrorDialog"));

                if (i_logicViewModel == null)
                {
                    // The validation helper is reached only for a null view model, and its return
                    // value replaces it.
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // Records the error list parameter before the dialog is shown.
                CDtDefines.Logger.LogComment(15u, "ErrorList parameter is {0}", i_resultErrorList, "CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowConvertErrorDialog"));

                // The delegate maps the dialog outcome: only a true DialogResult gives OK, and
                // both false and null become Cancel.
                Func<DtBrowserDialogResult> f = () =>
                {
                    var errorDialog = new CDtConvertErrorDialog(new CDtDialogData(i_copyDialog, null, null, new object[] { i_resultErrorList })); // View消失後のErrorDialog表示失敗を防止するため、ここでnew
                    errorDialog.ShowDialog();
                    return (errorDialog.DialogResult == true) ? DtBrowserDialogResult.OK : DtBrowserDialogResult.Cancel;
                };

                // ダイアログ表示処理をエージェント経由で実行します
                i_logicViewModel.Agent.Invoke(f);
            }
            finally
            {
                // ローカル関数の終了 ログ
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowConvertErrorDialog"));
            }
        }

        /// <summary>
        /// 変換エラーダイアログを表示する。（エラー種別を指定するバージョン）
        /// </summary>
        /// <param name="i_logicViewModel">論理コアオブジェクト</param>
        /// <param name="i_copyDialog">コピーダイアログ</param>
        /// <param name="i_resultErrorList">エラー情報リスト</param>
        /// <param name="i_errorType">エラー種別</param>
        public static void ShowConvertErrorDialog(CDtLogicViewModel i_logicViewModel, Window i_copyDialog, Collection<CDtImportFile> i_resultErrorList, DtConvertErrorType i_errorType)
        {
            try
            {
                // ローカル関数の開始 ログ
                CDtDefines.Logger.LogLocalFunctionStart("CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowConvertErrorDialog"));

                if (i_logicViewModel == null)
                {
                    // Same null handling as the overload without an error type.
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }

                // Records the error list parameter before the dialog is shown.
                CDtDefines.Logger.LogComment(15u, "ErrorList parameter is {0}", i_resultErrorList, "CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowConvertErrorDialog"));

                Func<DtBrowserDialogResult> f = () =>
                {
                    // Unlike the other overload, the error type comes first in the user data and
                    // the list second.
                    var errorDialog = new CDtConvertErrorDialog(new CDtDialogData(i_copyDialog, null, null, new object[] { i_errorType, i_resultErrorList })); // View消失後のErrorDialog表示失敗を防止するため、ここでnew
                    errorDialog.ShowDialog();
                    return (errorDialog.DialogResult == true) ? DtBrowserDialogResult.OK : DtBrowserDialogResult.Cancel;
                };

                // ダイアログ表示処理をエージェント経由で実行します
                i_logicViewModel.Agent.Invoke(f);
            }
            finally
            {
                // ローカル関数の終了 ログ
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOutputCommandUtility." + CIwLogger.GetMethodName("ShowConvertErrorDialog"));
            }
        }

        /// <summary>
        /// プレビューでダウンロード処理中の項目の処理を中止
        /// </summary>
        /// <param name="i_logicViewModel">論理コアオブジェクト</param>
        /// <param name="i_address">キャンセル対象フォルダアドレス</param>
        public static void CancelPreviewForPreviewLoading(CDtLogicViewModel i_logicViewModel, string i_address)
        {
            // A null view model or a null or empty address does nothing.
            if (i_logicViewModel != null)
            {
                if (!string.IsNullOrEmpty(i_address))
                {
                    // Walks every preview window key and skips entries whose command is not an
                    // action command.
                    foreach (DtPreviewWindow keyDownloadOfPreview in i_logicViewModel.PreviewDownloadFileCommands.Keys)
                    {
                        var actionCommand = i_logicViewModel.PreviewDownloadFileCommands[keyDownloadOfPreview] as CDtActionCommandBase;
                        if (actionCommand != null)
                        {
                            var commandParameter = actionCommand.CommandParameter;
                            // Only the first target item is compared. Commands with no targets or
                            // no parameter are left running.
                            if (commandParameter != null && commandParameter.TargetItems.Count > 0)
                            {
                                // Matching uses a case-insensitive comparison of the item's
                                // location with the address.
                                var item = commandParameter.TargetItems[0];

                                // 対象アドレスのアイテムをダウンロード中のアクションである場合
                                if (item != null && item.EqualsLocation(i_address, StringComparison.OrdinalIgnoreCase))
                                {
                                    // アクションの処理を中断
                                    actionCommand.Cancel();

                                    // ハイライト解除
                                    var agent = i_logicViewModel.GetTargetAgent(actionCommand.CommandParameter.BrowserType);

                                    // The command is already cancelled at this point; a null agent
                                    // only skips removing the highlight for that preview window.
                                    if (agent != null)
                                    {
                                        agent.PreviewHelper.Cancel(DtPreviewCancelType.UnHighlight, keyDownloadOfPreview);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
