/*
 * Converts an iwd file into the current document model on a background worker, while a modal wait
 * dialog keeps the UI thread busy, and reports whether the conversion succeeded. ConvertIwd builds
 * the arguments, locks device settings and document model access, starts convertIwdWorker and then
 * blocks in the wait dialog. The worker runs the model conversion on the model's task scheduler
 * and passes openIwdEventHandler, so the model can ask the user questions through the wait
 * dialog's dispatcher. When the worker finishes, it stores the outcome in the shared arguments and
 * closes the wait dialog, which lets ConvertIwd map that outcome to its return value. m_Dialog is
 * shared with the event handlers and must be set before the worker starts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;
using Form = System.Windows.Forms;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.IwdConvertMessageDialog;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// iwd変換処理を実行するクラスです。
    /// </summary>
    class CDtConvertIwdExecutor
    {
        #region フィールド

        /// <summary>
        /// ステータスビューモデルです。
        /// </summary>
        private CDtCommonStatusViewModel m_CommonStatusViewModel;

        /// <summary>
        /// ドキュメントモデルです。
        /// </summary>
        private CDtDesktopDocumentModel m_DocumentModel;

        /// <summary>
        /// 保存処理マネージャです。
        /// </summary>
        private CDtSaveManager m_SaveManager;

        /// <summary>
        /// ファイルを開くパスです。
        /// </summary>
        private string m_OpenFilePath;

        /// <summary>
        /// 「しばらくお待ち下さい」のダイアログです。
        /// </summary>
        private CDtOpenningDialog m_Dialog;

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="editorParameter">エディタクラスに渡す実行時パラメータです。</param>
        /// <param name="openFilePath">変換するファイルのパスです。</param>
        public CDtConvertIwdExecutor(
            CDtEditorParameter editorParameter, string openFilePath)
        {
            // Only editorParameter is checked. A null CommonStatusViewModel fails with a
            // NullReferenceException at the chained access below, and openFilePath is stored
            // without any check.
            if (editorParameter == null)
            {
                throw new ArgumentNullException("editorParameter");
            }

            m_CommonStatusViewModel = editorParameter.CommonStatusViewModel;
            m_SaveManager = editorParameter.SaveManager;

            // The model is captured once here; every later conversion and task scheduling step
            // uses this instance.
            m_DocumentModel = editorParameter.CommonStatusViewModel.DocumentViewModel.DocumentModel;

            m_OpenFilePath = openFilePath;
        }

        /// <summary>
        /// iwd変換を行います。
        /// </summary>
        /// <returns>iwd変換の結果です。</returns>
        public DtConvertIwdResult ConvertIwd()
        {
            // This initial value is never returned: the branch at the end replaces it with Success
            // or Fail. An exception from the dialog or the worker setup escapes before that point.
            DtConvertIwdResult result = DtConvertIwdResult.None;

            // The wait dialog is owned by the current thread's window and kept in m_Dialog. The
            // event handlers, which run off the UI thread, use m_Dialog to marshal their dialogs
            // onto the UI thread.
            CDtOpenningDialog waitDialog = new CDtOpenningDialog();
            waitDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
            m_Dialog = waitDialog;

            // The same args object goes to the worker as its argument. The worker writes
            // args.Result back into it, and that is read after the wait dialog closes.
            CDtConvertIwdArgs args = new CDtConvertIwdArgs(waitDialog);
            // The size limit, author name and original document flag are read only on the
            // ForceSilentSync path in finallyConvertIwd, where they are passed to the silent-sync
            // import.
            System.Drawing.Size maxImageSize = new System.Drawing.Size(
                CDtSystemSettingsManager.ImportPaper.Width,
                CDtSystemSettingsManager.ImportPaper.Height);
            args.MaxImageSize = maxImageSize;
            args.AuthorName = CDtCommonImportProcessor.GetAuthorName();
            args.IsImportOriginalDocument = CDtSystemSettingsManager.IsImportOriginalDocument;

            // The disposable returned here is held until the wait dialog has closed and the
            // finally block has run, so it covers the whole background conversion.
            using (m_CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange())
            {
                try
                {
                    // Start is paired with End in the finally block, so document model access is
                    // re-enabled even if starting the worker or showing the dialog throws.
                    m_CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.Start();

                    BackgroundWorker bgWorker = new BackgroundWorker();
                    bgWorker.DoWork += new DoWorkEventHandler(convertIwdWorker);

                    // The completed handler only disposes the worker. The outcome travels through
                    // args rather than through the completed event.
                    bgWorker.RunWorkerAsync(args);
                    bgWorker.RunWorkerCompleted += (s, e) =>
                    {
                        bgWorker.Dispose();
                    };

                    // This blocks until convertIwdWorker sets DialogResult in its finally block,
                    // which is the only place in this class that closes the wait dialog. Its
                    // message loop also runs the Dispatcher.Invoke calls that the worker and the
                    // event handlers make.
                    waitDialog.ShowDialog();
                }
                finally
                {
                    m_CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.End();
                }
            }

            // args.Result is Success only when the worker reached its finally block with no
            // failure. Any other value, including an unset one, maps to Fail.
            if (args.Result == DtBackgroundWorkerResult.Success)
            {
                result = DtConvertIwdResult.Success;
            }
            else
            {
                result = DtConvertIwdResult.Fail;
            }

            return result;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// DocumentModel.FileIOManager.OpenIwdEventHandlerのイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="args">イベントデータ。</param>
        private void openIwdEventHandler(object sender, CDtOpenIwdEventArgs args)
        {
            // Called from the model conversion, off the UI thread. The message boxes run
            // synchronously on the wait dialog's thread, and the folder export is started only
            // after that Invoke returns, because exportVariableDB does its own marshalling.
            bool isSelectExportFolder = false;
            m_Dialog.Dispatcher.Invoke(new Action(() =>
            {
                // The override cursor, usually a wait cursor during conversion, is cleared so the
                // user gets a normal pointer over the message box, then restored afterwards.
                Cursor originalCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = null;

                switch (args.EventType)
                {
                    case DtOpenIwdEventType.CreateGroupThumbnailError:
                        CDtMessageBox.ShowMessageBox(
                            m_Dialog,
                            "MG_ITE_0048",
                            string.Empty);
                        // Setting Result to true tells the model that the event was handled. Event
                        // types that are not listed leave args untouched.
                        args.Result = true;

                        break;
                    case DtOpenIwdEventType.RestoreAnnotationError:
                        CDtMessageBox.ShowMessageBox(
                            m_Dialog,
                            "MG_ITE_0049",
                            string.Empty);
                        // In this case and the next one, Result is not set here; exportVariableDB
                        // sets it from the folder the user chooses.
                        isSelectExportFolder = true;            // 変数DBをエクスポートするか

                        break;
                    case DtOpenIwdEventType.CDtSelectFolder:
                        CDtMessageBox.ShowMessageBox(
                            m_Dialog,
                            "MG_ITE_0050",
                            CDtMessageBox.FormatWarningCode("ITE", 3));
                        isSelectExportFolder = true;            // 変数DBをエクスポートするか

                        break;
                    case DtOpenIwdEventType.CDtExportVariableDBComplete:
                        CDtMessageBox.ShowMessageBox(
                            m_Dialog,
                            "MG_ITE_0052",
                            args.ExportFolder);
                        args.Result = true;

                        break;
                    case DtOpenIwdEventType.VariableDBError_CANCEL:
                        CDtMessageBox.ShowMessageBox(
                            m_Dialog,
                            "MG_ITE_0051",
                            CDtMessageBox.FormatWarningCode("ITE", 3));
                        args.Result = true;

                        break;
                    case DtOpenIwdEventType.VariableDBError_FAILED:
                        CDtMessageBox.ShowMessageBox(
                            m_Dialog,
                            "MG_ITE_0053",
                            CDtMessageBox.FormatWarningCode("ITE", 3));
                        args.Result = true;

                        break;
                    case DtOpenIwdEventType.CreateAnnotationAuthorName:
                        // The annotation author name is supplied from the settings accessor
                        // instead of asking the user.
                        args.AuthorName = CDtSettingsAccessor.GetAnnotationAuthorNameGetter();
                        args.Result = true;

                        break;
                }

                Mouse.OverrideCursor = originalCursor;
            }));

            if (isSelectExportFolder)
            {
                // 変数DBをエクスポートする
                exportVariableDB(args);
            }
        }

        /// <summary>
        /// 変数DBのエクスポート処理を実行します。
        /// </summary>
        /// <param name="i_openIwdEventArgs">イベント用引数です。</param>
        private void exportVariableDB(CDtOpenIwdEventArgs i_openIwdEventArgs)
        {
            // Loops until a single decision is reached. Either a folder browser is shown and its
            // result is stored in the event args, or the user declines while another browser is
            // already open.
            CDtFormsFolderBrowserDialogHelper helper = null;
            Form.DialogResult result = Form.DialogResult.None;
            CDtFormsFolderBrowserDialogInfo argument = new CDtFormsFolderBrowserDialogInfo();
            argument.Description = Application.Current.FindResource("GL_ITE_1025_0001") as string;          // フォルダを選択してください。

            while (true)
            {
                // IsShowDialog is a static flag on the helper, so a folder browser opened anywhere
                // through the helper sends this call to the message branch instead of opening a
                // second one.
                if (!CDtFormsFolderBrowserDialogHelper.IsShowDialog)
                {
                    // 子ダイアログが表示されていなければフォルダを選択します。
                    m_Dialog.Dispatcher.Invoke((Form.MethodInvoker)delegate()
                    {
                        Cursor originalCursor = Mouse.OverrideCursor;
                        Mouse.OverrideCursor = null;

                        argument.WPFOwnerWindow = m_Dialog;

                        helper = CDtFormsFolderBrowserDialogHelper.GetInstance();
                        // helper and result are assigned inside the delegate, and Invoke returns
                        // only after the delegate has run, so they are already set when they are
                        // read below.
                        result = helper.ShowDialogNoAnotherDomain(argument);

                        Mouse.OverrideCursor = originalCursor;
                    }
                    );

                    // Only OK stores the selected folder and reports success. Cancel or any other
                    // dialog result sets Result to false, which the model receives.
                    if (result == Form.DialogResult.OK)
                    {
                        i_openIwdEventArgs.ExportFolder = argument.SelectedFolder;
                        i_openIwdEventArgs.Result = true;
                    }
                    else
                    {
                        i_openIwdEventArgs.Result = false;
                    }

                    // Exits after one folder browser attempt, whatever its outcome.
                    break;
                }
                else
                {
                    // フォルダ選択ダイアログが表示中であれば選択済みなのでメッセージを表示します。
                    bool isRetry = true;

                    // Starts at 0 and is overwritten inside the Invoke before it is compared.
                    DtMessageResult messageResult = 0;
                    m_Dialog.Dispatcher.Invoke((Form.MethodInvoker)delegate()
                    {
                        // Unlike the other dialogs, this message box is owned by the current
                        // thread window on the UI thread, not by m_Dialog.
                        messageResult = CDtMessageBox.ShowMessageBox(
                            CDtUIUtility.GetCurrentThreadWindow(),
                            "MG_ITE_0158");     // 変数DBのエクスポート先のフォルダを選択してください。
                    }
                    );

                    // Example: if the user answers Cancel, isRetry stays true and the loop checks
                    // IsShowDialog again, so a new browser opens if the other one has closed by
                    // then. Any other answer sets Result to false and stops.
                    if (messageResult != DtMessageResult.Cancel)
                    {
                        // メッセージ返却が変数DBのエクスポートで行われたメッセージ以外の場合は終了
                        isRetry = false;
                    }

                    if (isRetry)
                    {
                        continue;
                    }

                    i_openIwdEventArgs.Result = false;
                    break;
                }
            }
        }

        /// <summary>
        /// 変換完了後に変換エラー内容のメッセージダイアログを表示します。
        /// </summary>
        /// <param name="convertResult">iwd変換の結果情報。</param>
        /// <param name="owner">オーナーウィンドウ</param>
        private void showConvMsgDialog(CDtIwdConvertResult convertResult, System.Windows.Window owner)
        {
            // Must run on the UI thread because it creates and shows a WPF window.
            // finallyConvertIwd calls it inside Dispatcher.Invoke.
            CDtIwdConvertMessageDialog convertMessageDialog = new CDtIwdConvertMessageDialog(convertResult);
            convertMessageDialog.Owner = owner;

            // The dialog is shown only if at least one of the document, chapter, page or other
            // information strings is non-empty; otherwise nothing appears.
            if (!string.IsNullOrEmpty(convertMessageDialog.IwdConvertInformationData.DocumentInfo) ||
                !string.IsNullOrEmpty(convertMessageDialog.IwdConvertInformationData.ChapterInfo) ||
                !string.IsNullOrEmpty(convertMessageDialog.IwdConvertInformationData.PageInfo) ||
                !string.IsNullOrEmpty(convertMessageDialog.IwdConvertInformationData.OthersInfo))
            {
                Cursor originalCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = null;
                convertMessageDialog.ShowDialog();
                Mouse.OverrideCursor = originalCursor;
            }
        }

        /// <summary>
        /// iwd変換処理を行います。
        /// </summary>
        /// <param name="i_sender">デリゲートのオブジェクト。</param>
        /// <param name="io_eventArgs">デリゲートのパラメータ。</param>
        private void convertIwdWorker(object i_sender, DoWorkEventArgs io_eventArgs)
        {
            // Runs on the BackgroundWorker thread. args is filled in inside the model task, so it
            // stays null if the conversion action never runs.
            CDtConvertIwdArgs args = null;
            bool fail = false;
            CDtIwdConvertResult convertResult = null;

            try
            {
                bool isTryOver = false;
                // Repeats while no result has been produced. An invalid printer exception on the
                // first attempt refreshes the printers and tries again; isTryOver allows only one
                // such retry.
                while (convertResult == null)
                {
                    try
                    {
                        // iwd変換を実行
                        Action action = new Action(() =>
                        {
                            args = io_eventArgs.Argument as CDtConvertIwdArgs;
                            convertResult =
                                m_DocumentModel.ConvertIwd(m_OpenFilePath, openIwdEventHandler);
                        });
                        // The conversion runs on the model's own task scheduler, with
                        // openIwdEventHandler passed as the callback for questions raised during
                        // conversion.
                        CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, action);
                    }
                    catch (CDtInvalidPrinterException)
                    {
                        // プリンタが無効だった場合はプリンタ情報を更新して再試行する
                        if (isTryOver)
                        {
                            // A second invalid printer exception is rethrown to the outer catch,
                            // where it is logged and shown as a failure.
                            throw;
                        }

                        // Example: the first attempt throws, printers are refreshed and isTryOver
                        // becomes true; if the second attempt throws again, the exception is
                        // rethrown.
                        m_CommonStatusViewModel.DocumentViewModel.RequestUpdatePrinters();
                        isTryOver = true;
                    }
                }

                // 文書の変換の結果を設定する
                fail = finallyConvertIwd(convertResult, args);
            }
            catch (Exception ex)
            {
                // Any exception from the conversion or from finallyConvertIwd is logged, dumped
                // and marked as a failure.
                CDtDefines.Logger.LogErrorException(ex);
                CDtEAnalysis.dumpUnhandledException(ex);
                fail = true;
                // A result that already reported Success is downgraded to EDOC_ERRROR, because the
                // exception happened after the model finished converting.
                if (convertResult != null && convertResult.Result == DtOpenIwdResult.Success)
                {
                    // 処理が途中で中断された場合は、文書の変換 → 文書変換時:処理失敗
                    convertResult.Result = DtOpenIwdResult.EDOC_ERRROR;
                }
                // The error message is shown through the wait dialog, whose dispatcher marshals it
                // onto the UI thread.
                showExceptionErrorMessage(args.OpeningDialog, ex);
            }
            finally
            {
                // args.Result must be written before DialogResult closes the wait dialog, because
                // ConvertIwd reads it as soon as ShowDialog returns.
                if (args != null)
                {
                    if (!fail)
                    {
                        args.Result = DtBackgroundWorkerResult.Success;
                    }
                    else
                    {
                        args.Result = DtBackgroundWorkerResult.Fail;
                    }

                    args.OpeningDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        // Setting DialogResult on the UI thread closes the modal wait dialog and
                        // releases ConvertIwd.
                        args.OpeningDialog.DialogResult = true;
                        if (!fail)
                        {
                            // On success, the document is flagged as open and page property change
                            // notification is requested. These flags are written on the UI thread.
                            m_CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate = true;
                            m_CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = true;
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// iwd変換処理の結果によりメッセージを表示します。
        /// </summary>
        /// <param name="i_convertResult">iwd変換の結果情報</param>
        /// <param name="i_convertArgs">iwd変換用の引数情報</param>
        /// <returns>iwd変換時にエラーが発生したかどうか。</returns>
        private bool finallyConvertIwd(CDtIwdConvertResult i_convertResult, CDtConvertIwdArgs i_convertArgs)
        {
            // Returns true when the outcome counts as a failure. A NeedMigrateDocData result is
            // neither a failure nor reported with a message.
            bool fail = false;

            if (i_convertResult.Result == DtOpenIwdResult.Success)
            {
                // Success marks the document modified without going through undo/redo. It then
                // shows the conversion information dialog and prepares the printer on the UI
                // thread.
                m_SaveManager.ModifiedExceptUndoRedo();

                // 変換完了後の失敗情報関連の処理。
                i_convertArgs.OpeningDialog.Dispatcher.Invoke(new Action(() =>
                {
                    showConvMsgDialog(i_convertResult, i_convertArgs.OpeningDialog);

                    // プリンタを使っている処理の前に解除を行います
                    m_CommonStatusViewModel.DocumentViewModel.PreparePrinter();
                }));
            }
            else if (i_convertResult.Result == DtOpenIwdResult.ForceSilentSync)
            {
                // ForceSilentSync shows a warning, replaces the content with a new document and
                // prepares the printer, then imports the same file through silent sync.
                i_convertArgs.OpeningDialog.Dispatcher.Invoke(new Action(() =>
                {
                    Cursor originalCursor = Mouse.OverrideCursor;
                    Mouse.OverrideCursor = null;
                    CDtMessageBox.ShowMessageBox(
                            i_convertArgs.OpeningDialog,
                            "MG_ITE_0054",
                            CDtMessageBox.FormatWarningCode("ITE", 3));
                    Mouse.OverrideCursor = originalCursor;
                    m_CommonStatusViewModel.DocumentViewModel.CreateDocument();

                    // プリンタを使っている処理の前に解除を行います
                    m_CommonStatusViewModel.DocumentViewModel.PreparePrinter();

                    // CreateDocumentでPropertyChangeが発行されるので、
                    // ImportProgressDialog側でFirePropertyChangePagesを実行させないように、FlagをOffにする
                    m_CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                }));

                // result stays null if the import never assigns it; in that case fail remains
                // false.
                CDtImportBySilentSyncResult result = null;
                Action action = new Action(() =>
                {
                    // The import receives only the original file path, using the size limit,
                    // author name and original document flag gathered in ConvertIwd, plus the
                    // editor's temporary folder.
                    result = m_CommonStatusViewModel.ImportProcessor.ImportBySilentSync(
                        new List<string>() { m_OpenFilePath },
                        false,
                        false,
                        i_convertArgs.IsImportOriginalDocument,
                        i_convertArgs.MaxImageSize,
                        i_convertArgs.AuthorName,
                        m_CommonStatusViewModel.ImportProcessor.EditorTemporaryFolder);
                });

                // 文書取込の結果:以外 → 文書の変換時:処理失敗
                CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, action);
                // Example: an ImportResultInfo of NONE keeps fail false, while any other value
                // makes this conversion count as failed.
                if (result != null)
                {
                    DtImportResultInfo info = result.ImportResultInfo;
                    if (info != DtImportResultInfo.NONE)
                    {
                        fail = true;
                    }
                }
            }
            else if (i_convertResult.Result != DtOpenIwdResult.NeedMigrateDocData)
            {
                fail = true;
                // Every other result is reported as a failure with a message chosen by
                // showConvertResultMessage.
                showConvertResultMessage(i_convertArgs.OpeningDialog, i_convertResult);
            }

            return fail;
        }

        /// <summary>
        /// iwd変換処理の結果によりメッセージを表示します。
        /// </summary>
        /// <param name="owner">メッセージ表示を行う親ウィンドウ。</param>
        /// <param name="convertResult">iwd変換処理の結果情報。</param>
        private static void showConvertResultMessage(Window owner, CDtIwdConvertResult convertResult)
        {
            // Maps each result to a message id and a warning or error code. EDOC_ERRROR and every
            // unlisted result share the general processing failure message.
            string messageId = string.Empty;
            string errorCode = string.Empty;
            switch (convertResult.Result)
            {
                case DtOpenIwdResult.VERSION_INVALID:
                    // 変換不可ファイル形式
                    messageId = "MG_ITE_0021";
                    errorCode = CDtMessageBox.FormatWarningCode("ITE", 3);
                    break;
                case DtOpenIwdResult.NotPermited:
                    // セキュリティ文書
                    messageId = "MG_ITE_0055";
                    errorCode = CDtMessageBox.FormatErrorCode("ITE", 101);
                    break;
                case DtOpenIwdResult.NeedPassword:
                    // パスワードで保護された文書。
                    messageId = "MG_ITE_0007";
                    errorCode = CDtMessageBox.FormatErrorCode("ITE", 3);
                    break;
                case DtOpenIwdResult.AlreadyConvert:
                    // 変換済み文書。
                    messageId = "MG_ITE_0022";
                    errorCode = CDtMessageBox.FormatWarningCode("ITE", 3);
                    break;
                case DtOpenIwdResult.EDOC_ERRROR:
                default:
                    // 処理失敗
                    messageId = "MG_ITE_0056";
                    errorCode = CDtMessageBox.FormatErrorCode("ITE", 3);
                    break;
            }

            // A Success result shows nothing, even though the switch above has already picked the
            // default message for it.
            if (convertResult.Result != DtOpenIwdResult.Success)
            {
                // Invoke on the owner's dispatcher allows this method to be called from the worker
                // thread; the cursor is cleared for the duration of the message box.
                owner.Dispatcher.Invoke(new Action(() =>
                    {
                        Cursor originalCursor = Mouse.OverrideCursor;
                        Mouse.OverrideCursor = null;
                        CDtMessageBox.ShowMessageBox(
                            owner,
                            messageId,
                            errorCode);
                        Mouse.OverrideCursor = originalCursor;
                    }));
            }
        }

        /// <summary>
        /// iwd変換処理で例外発生時にメッセージを表示します。
        /// </summary>
        /// <param name="owner">メッセージ表示を行う親ウィンドウ。</param>
        /// <param name="ex">iwd読み込み処理例外。</param>
        private static void showExceptionErrorMessage(Window owner, Exception ex)
        {
            // Chooses the message id and error code from the exception type, then shows the
            // message on the owner's UI thread.
            string messageId = string.Empty;
            string errorCode = string.Empty;
            CDtInvalidProgramDataException invalidProgramDataException =
                                        ex as CDtInvalidProgramDataException;
            // Invalid program data carries its own module id and return code, which form the error
            // code directly.
            if (invalidProgramDataException != null)
            {
                messageId = "MG_ITE_0012";
                errorCode = CDtMessageBox.FormatErrorCode(
                                        invalidProgramDataException._ModuleId,
                                        invalidProgramDataException._ReturnCode);
            }
            else
            {
                // Other exceptions are classified as out of memory, out of disk space or general
                // failure. The error code comes from the common error code helper, with OpenError
                // as the category.
                switch (CDtErrorAnalysis.IsNotEnoughMemoryOrHDDException(ex))
                {
                    case DtNotEnoughError.Memory:
                        messageId = "MG_ITE_0015";
                        break;
                    case DtNotEnoughError.HDD:
                        messageId = "MG_ITE_0016";
                        break;
                    default:
                        messageId = "MG_ITE_0056";
                        break;
                }
                errorCode = CDtDefines.GetCommonErrorCode(ex, DtErrorCode.OpenError);
            }

            owner.Dispatcher.Invoke(new Action(() =>
            {
                CDtMessageBox.ShowMessageBox(
                    owner, messageId, errorCode);
            }));
        }

        #endregion
    }
}
