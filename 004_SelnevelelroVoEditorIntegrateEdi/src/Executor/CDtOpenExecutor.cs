/*
 * Opens a document file into the shared document model while a modal progress dialog stays on
 * screen. Open blocks device settings changes and document model access, starts openWorker on a
 * BackgroundWorker and shows the dialog. The worker calls the file open processor with four
 * callbacks: two ask the user about reader extension and PDF/A data, one decides on version
 * conversion, and one switches protection mode on. On success, follow-up steps set the password
 * state, warn about protected data and mark the document modified. In every case the worker
 * records the result in the shared args and closes the dialog, which lets Open return.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 開くコマンドの処理クラス
    /// </summary>
    internal class CDtOpenExecutor
    {
        /// <summary>
        /// 開きたいファイルのパス
        /// </summary>
        private string m_OpenFilePath;

        /// <summary>
        /// 各画面で保持している共有状態データ
        /// </summary>
        private CDtCommonStatusViewModel m_CommonStatusViewModel;

        /// <summary>
        /// ドキュメントモデル
        /// </summary>
        private CDtDesktopDocumentModel m_DocumentModel;

        /// <summary>
        /// ドキュメント保存機能管理クラス
        /// </summary>
        private CDtSaveManager m_SaveManager;

        /// <summary>
        /// ドキュメントモデルのPiece情報のTextデータの解釈例外が前に発生したか。
        /// </summary>
        private bool m_CallConvertPieceInfoTextException;

        /// <summary>
        /// ドキュメントモデルのPiece情報のImageデータの解釈例外が前に発生したか。
        /// </summary>
        private bool m_CallConvertPieceInfoImageException;

        /// <summary>
        /// 以前の拡張機能の設定を無視するかどうか。
        /// </summary>
        private bool m_IsIgnoreReaderExtension;

        /// <summary>
        /// 開いたファイルをiWBオリジナルドキュメントとして設定するかどうか。
        /// </summary>
        private bool m_IsSetOpenedFileAsIwbOriginalDocument;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_EditorParameter">エディタパラメータ</param>
        /// <param name="openFilePath">開きたいファイルのパス</param>
        public CDtOpenExecutor(CDtEditorParameter i_EditorParameter, string openFilePath)
        {
            // A null parameter is rejected at once, because the following lines read several
            // members through it.
            if (i_EditorParameter == null)
            {
                throw new ArgumentNullException("i_EditorParameter");
            }
            m_OpenFilePath = openFilePath;
            m_CommonStatusViewModel = i_EditorParameter.CommonStatusViewModel;
            // The model reference is taken once here, so all later steps of this executor use the
            // model that was current at construction.
            m_DocumentModel = i_EditorParameter.CommonStatusViewModel.DocumentViewModel.DocumentModel;
            m_SaveManager = i_EditorParameter.SaveManager;
            // openResultSuccess reads both flags and clears them again after reporting.
            m_CallConvertPieceInfoTextException = false;
            m_CallConvertPieceInfoImageException = false;
            // Both system settings are read once at construction, so a settings change during this
            // open does not affect it.
            m_IsIgnoreReaderExtension = CDtSystemSettingsManager.IsIgnoreReaderExtension;
            m_IsSetOpenedFileAsIwbOriginalDocument = CDtSystemSettingsManager.IsImportOriginalDocument;
        }

        /// <summary>
        /// 開く
        /// </summary>
        /// <returns>開く処理実行結果</returns>
        public DtOpenResult Open()
        {
            var returnValue = DtOpenResult.None;

            // ダイアログ内でバックグラウンド処理を実行しないと、処理中状態が分からず、二重にコマンド実行できができますので
            var openingDialog = new CDtOpenningDialog();
            openingDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
            // openArgs is shared with the worker: it carries the dialog in and the Result out.
            var openArgs = new CDtOpenArgs(openingDialog);

            // The using scope keeps device settings changes disabled until the dialog has closed.
            using (m_CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange())
            {
                try
                {
                    // Start is paired with End in the finally block, so model access is enabled
                    // again even if ShowDialog throws.
                    m_CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.Start();

                    // 開く処理はバックグラウンドに実行する。
                    var bgWorker = new BackgroundWorker();
                    bgWorker.DoWork += openWorker;
                    bgWorker.RunWorkerAsync(openArgs);
                    // Once the worker completes, this handler disposes it.
                    bgWorker.RunWorkerCompleted += (s, e) =>
                    {
                        bgWorker.Dispose();
                    };

                    // ShowDialog blocks here until openWorker sets DialogResult in its finally
                    // block, so Result is read below only after the worker has written it.
                    openingDialog.ShowDialog();
                }
                finally
                {
                    m_CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.End();
                }
            }

            // Only Success maps to DtOpenResult.Success; Fail or any other value gives Fail.
            if (openArgs.Result == DtBackgroundWorkerResult.Success)
            {
                returnValue = DtOpenResult.Success;
            }
            else
            {
                returnValue = DtOpenResult.Fail;
            }
            return returnValue;
        }

        /// <summary>
        /// 開く処理
        /// </summary>
        /// <param name="i_sender">イベント元オブジェクト</param>
        /// <param name="io_eventArgs">イベント情報</param>
        private void openWorker(object i_sender, DoWorkEventArgs io_eventArgs)
        {
            CDtOpenArgs openArgs = null;
            // hasError is set on a failed open result or on any exception; the finally block turns
            // it into the Result.
            bool hasError = false;

            try
            {
                openArgs = io_eventArgs.Argument as CDtOpenArgs;
                // 開く
                CDtOpenResult openResult = null;

                // Allows one retry: the first CDtInvalidPrinterException refreshes the printers
                // and loops again, and a second one is rethrown to the outer catch.
                bool isRetryInvalidPrinterException = false;
                // canonstylerIW-1056 開くのダイアログ開いた直後に機械異常が発生する場合、開くが失敗する キャッシュの設定片付けた後、もう一回やる
                while (openResult == null)
                {
                    try
                    {
                        // The loop ends as soon as Open returns a result object; any exception
                        // other than CDtInvalidPrinterException leaves the loop through the outer
                        // catch.
                        openResult = CDtFileOpenProcessor.Open(
                            m_DocumentModel,
                            m_OpenFilePath,
                            openArgs.OpeningDialog,
                            m_CommonStatusViewModel.ReadOnly,
                            false,
                            false,
                            m_IsSetOpenedFileAsIwbOriginalDocument,
                            ReaderExtensionHandleEventHandler,
                            PDFAHandleEventHandler,
                            IsConvertVersionEventHandler,
                            ProtectionModeEventHandler,
                            CDtDefines.GetUILockObject());
                    }
                    catch (CDtInvalidPrinterException)
                    {
                        if (isRetryInvalidPrinterException)
                        {
                            throw;
                        }
                        // The printers are refreshed before the next try, and the flag set below
                        // makes the next printer failure final.
                        m_CommonStatusViewModel.DocumentViewModel.RequestUpdatePrinters();
                        isRetryInvalidPrinterException = true;
                    }
                }

                // A result with Success false counts as a failure without an exception: hasError
                // is set, but no message is shown here.
                if (openResult.Success)
                {
                    openResultSuccess(openResult, openArgs);
                }
                else
                {
                    hasError = true;
                }
            }
            catch (Exception excp)
            {
                // Every exception reaching this point, including a rethrown printer error, is
                // logged and dumped before it is turned into a message.
                CDtDefines.Logger.LogErrorException(excp);
                CDtEAnalysis.dumpUnhandledException(excp);

                hasError = true;

                string messageId = string.Empty;
                string errorCode = string.Empty;

                // The exception type picks the message ID and error code: program data errors
                // carry their own module ID and return code, missing and locked files use code 3
                // under ITE, and all other errors get the common open error code.
                if (excp is CDtInvalidProgramDataException)
                {
                    messageId = "MG_ITE_0012";
                    CDtInvalidProgramDataException pex = excp as CDtInvalidProgramDataException;
                    errorCode = CDtMessageBox.FormatErrorCode(pex._ModuleId, pex._ReturnCode);
                }
                else if (excp is CDtFileNotFoundException)
                {
                    messageId = "MG_ITE_0007";
                    errorCode = CDtMessageBox.FormatErrorCode("ITE", 3);
                }
                else if (excp is CDtFileLockedException)
                {
                    messageId = "MG_ITE_0004";
                    errorCode = CDtMessageBox.FormatErrorCode("ITE", 3);
                }
                else
                {
                    // Only DtNotEnoughError.NoMemory selects MG_ITE_0015; any other analysis
                    // result selects MG_ITE_0013.
                    var isNoMemErr = CDtErrorAnalysis.IsNotEnoughMemoryException(excp);
                    if (isNoMemErr == DtNotEnoughError.NoMemory)
                    {
                        // メモリーエラーメッセージを表示し
                        messageId = "MG_ITE_0015";
                    } 
                    else
                    {
                        // iwb.001.009.022
                        messageId = "MG_ITE_0013";
                    }
                    // common
                    errorCode = CDtDefines.GetCommonErrorCode(excp, DtErrorCode.OpenError);
                }

                // The worker runs off the UI thread, so the message box is shown through the
                // dialog's dispatcher; Invoke waits until that call on the UI thread has returned.
                openArgs.OpeningDialog.Dispatcher.Invoke(() =>
                {
                    CDtMessageBox.ShowMessageBox(openArgs.OpeningDialog, messageId, errorCode);
                });
            }
            finally
            {
                // Result is written before the dialog is closed, because closing it releases
                // ShowDialog in Open, which then reads Result.
                if (openArgs != null)
                {
                    if (!hasError)
                    {
                        openArgs.Result = DtBackgroundWorkerResult.Success;
                    }
                    else
                    {
                        openArgs.Result = DtBackgroundWorkerResult.Fail;
                    }

                    openArgs.OpeningDialog.Dispatcher.Invoke(() =>
                    {
                        // Setting DialogResult on the UI thread closes the modal dialog; it is
                        // true for success and failure alike, and Open looks only at Result.
                        openArgs.OpeningDialog.DialogResult = true;
                    });
                }
            }
        }

        /// <summary>
        /// 開く結果判定
        /// </summary>
        /// <param name="openResult">開く結果</param>
        /// <param name="args">開く処理バックグランドワーカ入力引数</param>
        private void openResultSuccess(CDtOpenResult openResult, CDtOpenArgs args)
        {
            // iWBファイル、パスワードあるかどうか
            m_CommonStatusViewModel.DocumentViewModel.HasPassword = openResult.HasPassword;

            // If either flag is set, the state is logged, MG_ITE_0075 is shown, and both flags are
            // cleared so the message does not repeat on a later open with this executor.
            if (m_CallConvertPieceInfoTextException || m_CallConvertPieceInfoImageException)
            {
                CDtDefines.Logger.LogError("ConvertPieceInfoException:{0},{1}", m_CallConvertPieceInfoTextException, m_CallConvertPieceInfoImageException);
                args.OpeningDialog.Dispatcher.Invoke(() =>
                {
                    CDtMessageBox.ShowMessageBox(args.OpeningDialog, "MG_ITE_0075");
                });

                m_CallConvertPieceInfoTextException = false;
                m_CallConvertPieceInfoImageException = false;
            }

            // iWB1.6版PDF保護モードでは、編集禁止領域情報がないので、編集禁止領域描画設定モードは常に「表示する」。
            if (openResult.HasOldAnnotation && !m_CommonStatusViewModel.DocumentViewModel.ProtectionMode)
            {
                // Old annotation data is handled only outside protection mode; the certification
                // check is passed to the model's task scheduler, and the closure writes its
                // outcome into this local.
                var isPdfCertified = false;
                Action action = () =>
                {
                    isPdfCertified = m_DocumentModel.IsPdfCertifiedDocument();
                };
                CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, action);

                // A certified document only gets MG_ITE_0076 and keeps its protection data; any
                // other document gets a warning and then has its piece info annotations removed.
                if (isPdfCertified)
                {
                    // 電子証明つきドキュメント：7.3.6外部ビューアで開くでダイアログ表示する。
                    args.OpeningDialog.Dispatcher.Invoke(() =>
                    {
                        CDtMessageBox.ShowMessageBox(args.OpeningDialog, "MG_ITE_0076");
                    });
                }
                else
                {
                    // 電子証明つきドキュメント以外：		
                    // プロテクトする情報データがあったファイルを開くと警告メッセージを表示する。
                    string warningCode = CDtMessageBox.FormatWarningCode("ITE", 3);
                    args.OpeningDialog.Dispatcher.Invoke(() =>
                    {
                        CDtMessageBox.ShowMessageBox(args.OpeningDialog, "MG_ITE_0147", warningCode);
                    });
                    // プロテクト情報削除
                    Action moveBeginAction = () =>
                    {
                        // Removal is skipped when the model reports that the document is not
                        // editable.
                        if (m_DocumentModel.EditableDocument)
                        {
                            m_DocumentModel.RemovePieceInfoAnnotation();
                        }
                    };
                    CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, moveBeginAction);
                }
            }

            // 以前の拡張機能の情報を変更したかどうか、またはバージョンを変換したかどうか
            if (openResult.RemovedReaderExtension || openResult.RemovedPDFAInfo || openResult.VersionConverted)
            {
                // Removing reader extension or PDF/A data, or converting the version, changes the
                // document, so it is marked modified through ModifiedExceptUndoRedo.
                m_SaveManager.ModifiedExceptUndoRedo();
            }
        }

        /// <summary>
        /// 以前の拡張機能の設定を処理するコールバック：
        /// 以前の拡張機能の設定を処理する
        /// </summary>
        /// <param name="owner">ダイアログの親ウィンドウ</param>
        /// <param name="documentType">開くドキュメントタイプ</param>
        /// <returns>以前の拡張機能の設定を処理の結果</returns>
        private DtReaderExtensionHandleResult ReaderExtensionHandleEventHandler(Window owner, DtDocumentType documentType)
        {
            // Document types other than Pdf and Iwb match no case and return None.
            var returnValue = DtReaderExtensionHandleResult.None;
            Cursor previousCursor = null;
            try
            {
                // The current override cursor is saved on the UI thread, so the finally block can
                // put it back after any message box.
                owner.Dispatcher.Invoke(() =>
                {
                    previousCursor = Mouse.OverrideCursor;
                });
                switch (documentType)
                {
                    case DtDocumentType.Pdf:
                        owner.Dispatcher.Invoke(() =>
                        {
                            // Clearing the override cursor before a possible dialog shows the
                            // normal cursor while the user answers.
                            Mouse.OverrideCursor = null;
                        });
                        // アプリの環境設定ファイルの「開くファイル条件」の「以前の拡張機能の設定を無視する」を使用するかどうか判断
                        if (m_IsIgnoreReaderExtension)
                        {
                            // With the ignore setting on, a PDF has its reader extension removed
                            // without asking the user.
                            returnValue = DtReaderExtensionHandleResult.RemoveReaderExtension;
                        }
                        else
                        {
                            // PDFドキュメントを開く場合またはiWBファイルのオリジナルドキュメントを開く場合に、外部ビューアで開くまたは元の文書を開くダイアログを表示する。
                            DtMessageResult msgResult = DtMessageResult.None;
                            owner.Dispatcher.Invoke(() =>
                            {
                                // The MG_ITE_0014 answer decides the result: Yes removes the
                                // extension, No keeps it and switches to view mode, and any other
                                // answer returns Cancel.
                                msgResult = CDtMessageBox.ShowMessageBox(owner, "MG_ITE_0014");
                            });
                            switch (msgResult)
                            {
                                case DtMessageResult.Yes:
                                    returnValue = DtReaderExtensionHandleResult.RemoveReaderExtension;
                                    break;
                                case DtMessageResult.No:
                                    returnValue = DtReaderExtensionHandleResult.Ignore;
                                    // While ViewMode stays true, IsConvertVersionEventHandler
                                    // returns false.
                                    m_CommonStatusViewModel.DocumentViewModel.ViewMode = true;
                                    break;
                                default:
                                    returnValue = DtReaderExtensionHandleResult.Cancel;
                                    break;
                            }
                        }

                        break;

                    // iWBファイルのコラボドキュメントを開く場合、
                    // iWBファイルのオリジナルドキュメントを開く場合、
                    // 初版版数無し（以前の拡張機能の設定が無い）iWBファイル
                    case DtDocumentType.Iwb:
                        // An Iwb document has its reader extension removed, with no dialog.
                        returnValue = DtReaderExtensionHandleResult.RemoveReaderExtension;
                        break;
                }

                return returnValue;
            }
            finally
            {
                // If the saved value was null there is nothing to restore, because clearing the
                // cursor above also leaves it null.
                if (previousCursor != null)
                {
                    owner.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = previousCursor;
                    });
                }
            }
        }

        /// <summary>
        /// PDF/Aであると確認された場合に警告ダイアログを表示する
        /// </summary>
        /// <param name="owner">ダイアログのオーナー</param>
        /// <returns>PDF/Aの処理結果</returns>
        private DtPDFAHandleResult PDFAHandleEventHandler(Window owner)
        {
            var returnValue = DtPDFAHandleResult.None;
            Cursor previousCursor = null;
            try
            {
                DtMessageResult msgResult = DtMessageResult.None;
                // Saving the cursor, clearing it and showing MG_ITE_0178 all happen in one call on
                // the UI thread.
                owner.Dispatcher.Invoke(() =>
                {
                    previousCursor = Mouse.OverrideCursor;
                    Mouse.OverrideCursor = null;
                    msgResult = CDtMessageBox.ShowMessageBox(owner, "MG_ITE_0178");
                });
                // Yes removes the PDF/A information, No keeps it and switches to view mode, and
                // any other answer returns Cancel.
                switch (msgResult)
                {
                    case DtMessageResult.Yes:
                        returnValue = DtPDFAHandleResult.RemovePDFAInfo;
                        break;
                    case DtMessageResult.No:
                        returnValue = DtPDFAHandleResult.Ignore;
                        m_CommonStatusViewModel.DocumentViewModel.ViewMode = true;
                        break;
                    default:
                        returnValue = DtPDFAHandleResult.Cancel;
                        break;
                }
                return returnValue;
            }
            finally
            {
                // The cursor saved before the dialog is restored in the same way as in
                // ReaderExtensionHandleEventHandler.
                if (previousCursor != null)
                {
                    owner.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = previousCursor;
                    });
                }
            }
        }

        /// <summary>
        /// バージョン変換判断
        /// </summary>
        /// <returns>変換する(True)、以外(False)</returns>
        private bool IsConvertVersionEventHandler()
        {
            // Conversion is allowed only when the document is in neither view mode nor protection
            // mode; for example, a No answer in either dialog above sets ViewMode, which makes
            // this return false.
            return !m_CommonStatusViewModel.DocumentViewModel.ViewMode && !m_CommonStatusViewModel.DocumentViewModel.ProtectionMode;
        }

        /// <summary>
        /// 一時的な保護モードを行います。
        /// </summary>
        private void ProtectionModeEventHandler()
        {
            // After protection mode is on, IsConvertVersionEventHandler returns false, and
            // openResultSuccess skips its old annotation handling.
            m_CommonStatusViewModel.DocumentViewModel.ProtectionMode = true;
        }
    }
}
