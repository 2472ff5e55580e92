/*
 * Base class for export commands that holds the destination folder and a progress dialog, and
 * provides the Worker event handlers that subclasses can attach. The constructor builds a copy
 * dialog and passes it this class's cancel handler and the Worker. While the Worker runs, the
 * progress handler shows each reported file name in the dialog. When the Worker finishes, the
 * completion handler closes the dialog and shows a message box only for an error result. The
 * cancel handler asks the Worker to stop, and DeleteDirectory is a static helper that removes a
 * folder and logs any failure instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Windows;
using System.IO;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 出力コマンド基底クラス
    /// </summary>
    public class CDtFileExportCommandBase : CDtCommandBase
    {
        #region メンバ変数

        /// <summary>
        /// 出力先フォルダパス
        /// </summary>
        private string m_destPath;

        /// <summary>
        /// 進捗ダイアログ
        /// </summary>
        private CDtDialogBase m_progressDialog;

        #endregion

        #region プロパティ

        /// <summary>
        /// 出力先フォルダパス
        /// </summary>
        protected string DestPath
        {
            get { return m_destPath; }
            set { m_destPath = value; }
        }

        /// <summary>
        /// 進捗ダイアログ
        /// </summary>
        protected Window ProgressDialog
        {
            get
            {
                return m_progressDialog;
            }
            set
            {
                // Any value that is not a CDtDialogBase is stored as null, and the handlers below
                // then find no dialog to update or close.
                m_progressDialog = value as CDtDialogBase;
            }
        }
        /// <summary>
        /// Waitタイマ中に実行され得るコマンドの型
        /// </summary>
        public Type WaitCommandTypeOuter { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        protected CDtFileExportCommandBase()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックViewModel</param>
        /// <param name="i_commandParameter">コマンド引数</param>
        /// <param name="i_navigationTreeItem">操作されたナビゲーションツリー項目</param>
        /// <param name="i_destPath">出力先フォルダパス</param>
        protected CDtFileExportCommandBase(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationTreeItem,
                                            string i_destPath)
            : base(i_logicViewModel, i_commandParameter, i_navigationTreeItem)
        {
            try
            {
                // The matching LogFunctionEnd is in the finally block, so the end entry is logged
                // even if building the dialog throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_destPath = i_destPath;

                // Copy進捗ダイアログを表示する
                CDtDialogData dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow,
                                                             CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0007"),
                                                             null, new object[] { null, null, new RoutedEventHandler(copyDialogCancelButtonClickEventHandler), Worker,
                                                                                  CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0006")});
                // The dialog is only created here, not shown. If the helper returns something
                // other than a CDtCopyDialog, m_progressDialog becomes null.
                m_progressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData) as CDtCopyDialog;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region プロテクトメソッド

        /// <summary>
        /// Worker.ProgressChangedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベントデータ</param>
        protected void ExportItemWorkerRunWorkerProgressChangedEventHandler(Object sender, ProgressChangedEventArgs e)
        {
            if (e == null)
            {
                // This runs only when e is null, and whatever ValidateArgument returns replaces e.
                e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(e, "e");
            }

            CDtCopyDialog copyDialog = this.m_progressDialog as CDtCopyDialog;
            // UserState is read as a string. A ReportProgress call that passes some other object
            // sets FileName to null.
            copyDialog.FileName = e.UserState as string;
        }

        /// <summary>
        /// Worker.RunWorkerCompletedイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベントデータ</param>
        protected void ExportItemWorkerRunWorkerCompletedEventHandler(Object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (e == null)
                {
                    e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
                }

                // The dialog is closed before the result is checked, so an error message box is
                // never shown on top of the progress dialog.
                closeCopyDialog();

                // Result is expected to be a CDtResultData. Only DtResultType.Error shows a
                // message, and every other result finishes silently.
                CDtResultData resultData = e.Result as CDtResultData;
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // This is in the finally block, so the "FileExportCommand" performance measurement
                // is closed on every completion, including one that throws.
                CDtDefines.Logger.LogPerformanceEnd("FileExportCommand");
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 指定フォルダの削除。
        /// </summary>
        /// <param name="i_directoryPath">削除するフォルダパス</param>
        /// <param name="i_isDelete">ファイルが残っていても削除を試みるか</param>
        protected static void DeleteDirectory(string i_directoryPath, bool i_isDelete)
        {
            try
            {
                // The folder is deleted if it has no files directly inside it, or if i_isDelete is
                // true. GetFiles looks only at the top level, so a folder that holds only
                // subfolders counts as empty. The non-short-circuit | still evaluates GetFiles
                // when i_isDelete is true.
                if (!string.IsNullOrEmpty(i_directoryPath) && Directory.Exists(i_directoryPath) &&
                    ((Directory.GetFiles(i_directoryPath).Length == 0) | i_isDelete))
                {
                    CDtDefines.Logger.LogComment(15u, "DeleteDirectory:{0} at {1}", i_directoryPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // The one-argument Directory.Delete removes only an empty directory. If files
                    // or subfolders remain, it throws IOException, which is logged below and does
                    // not reach the caller.
                    Directory.Delete(i_directoryPath);
                }
            }
            catch (IOException e)
            {
                // Each of these three catches only logs the exception. A failed delete leaves the
                // folder in place, and the caller is not told.
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// キャンセルボタンのClickイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生元コントロール</param>
        /// <param name="i_e">イベントデータ</param>
        protected virtual void copyDialogCancelButtonClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // CancelAsync only requests a stop. The worker's own code must check for the request
            // and end, and RunWorkerCompleted still fires afterwards to close the dialog.
            Worker.CancelAsync();

            CDtCopyDialog copyDialog = this.m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = this.m_progressDialog as CDtProgressDialog;
            // The Cancel button is disabled so it cannot be clicked again while the stop request
            // is pending. The copy dialog is checked first, then the generic progress dialog that
            // a subclass may have set through ProgressDialog.
            if (copyDialog != null) { copyDialog.CancelButton.IsEnabled = false; }
            else if (progressDialog != null) { progressDialog.CancelButton.IsEnabled = false; }

        }

        /// <summary>
        /// Copyダイアログを閉じる
        /// </summary>
        protected void closeCopyDialog()
        {
            CDtCopyDialog copyDialog = this.m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = this.m_progressDialog as CDtProgressDialog;
            // Only one of the two dialog types is closed. If m_progressDialog is null or of
            // another type, nothing happens.
            if (copyDialog != null) { copyDialog.Close(); }
            else if (progressDialog != null) { progressDialog.Close(); }
        }

        #endregion
    }
}
