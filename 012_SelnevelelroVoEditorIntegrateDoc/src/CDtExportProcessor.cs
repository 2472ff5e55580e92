/*
 * Abstract base for document export processors; each subclass supplies the message IDs, dialog
 * data, detail settings and the actual `export` step. `Export` asks `createExportSettings` for
 * settings: a destination dialog, then a save dialog for Cabinet, FileSystem or Therefore, an
 * optional redirect into a numbered temp folder, and saving of detail settings. If the subclass
 * range check passes, it runs `export` while device settings changes are disabled, with start/end
 * notifications around it. `exportWorkerCompleted` is meant as a `BackgroundWorker` completion
 * handler. It turns a failed `m_outputResult` into a message, then closes the progress dialog,
 * deletes the work folder and disposes the worker.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.PdfExport;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.iW.Common.Exception;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Collections;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>基底DocumentOutput処理クラス</summary>
    internal abstract class CDtExportProcessor : CDtDocumentOutputProcessor
    {
        #region メソッド

        /// <summary>
        /// 資源開放のためのメソッド
        /// </summary>
        /// <param name="i_isDisposing">Dispose()経由の呼出しであればtrue、GCの破棄のための内部呼出しであればfalse</param>
        protected override void Dispose(bool i_isDisposing)
        {
            // Base `Dispose` and the end log sit in `finally`, so base cleanup still runs if
            // logging or disposing the token source throws.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose", "Argument1 = {0}", i_isDisposing);

                if (!m_disposed)
                {
                    // The token source is released only on the explicit `Dispose()` path; on the
                    // finalizer path (`false`) managed objects are left alone and only the flag is
                    // set.
                    if (i_isDisposing)
                    {
                        if (this.m_cancellationTokenSource != null)
                        {
                            this.m_cancellationTokenSource.Dispose();
                            // Nulling after disposal, together with `m_disposed`, makes a repeated
                            // `Dispose` call skip the token source while still reaching the base
                            // class.
                            this.m_cancellationTokenSource = null;
                        }
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                base.Dispose(i_isDisposing);
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose", null);
            }
        }

        /// <summary>文字列表現を返す</summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// 書き出しを行う
        /// </summary>
        /// <param name="i_deviceSettingsChangeManager">プリントデバイス設定の変更管理</param>
        /// <param name="i_documentOutputProgressChangedDelegate">書き出し処理の開始・終了を通知するデリゲート</param>
        /// <param name="i_saveDestination">保存先</param>
        /// <param name="io_option">書き出しオプション</param>
        public void Export(IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager, DocumentOutputProgressChangedHandler i_documentOutputProgressChangedDelegate, DtSaveDestination i_saveDestination, CDtExportOption io_option)
        {
            // Declared outside the `try` so the `finally` block can release the Cabinet dialog and
            // the Therefore processor even when a later step throws.
            CDtExportSettings exportSettings = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Export", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_deviceSettingsChangeManager, i_documentOutputProgressChangedDelegate, i_saveDestination, io_option);

                if (i_deviceSettingsChangeManager == null)
                {
                    // Thrown inside the `try`, so the catch-all below logs it and shows the common
                    // export error box instead of letting it reach the caller.
                    throw new ArgumentNullException("i_deviceSettingsChangeManager");
                }

                if (io_option == null)
                {
                    // Logged here and again by the catch-all, which then shows the common error
                    // box.
                    ArgumentNullException ex = new ArgumentNullException("io_option");
                    CDtDefines.Logger.LogErrorException(ex);
                    throw ex;
                }

                // 保存ダイアログ呼出し
                exportSettings = this.createExportSettings(io_option, i_saveDestination);

                // 上記の設定の全段階で正常でかつキャンセル等もされていない場合のみダイアログ表示/PDF作成処理へ
                if (exportSettings != null && checkOutputRangeBookletPrinting(exportSettings.OutputRange))
                {
                    // `DisableDeviceSettingsChange` returns a disposable; the `using` block keeps
                    // device settings changes blocked for the whole export and restores them on
                    // exit, even on an exception.
                    using (i_deviceSettingsChangeManager.DisableDeviceSettingsChange())
                    {
                        try
                        {
                            // 上位処理側へダイアログ起動することを開始処理として通知
                            if (i_documentOutputProgressChangedDelegate != null)
                            {
                                // `true` marks the start; the matching `false` is sent from the
                                // inner `finally`, so the caller always gets a start/end pair once
                                // the start was sent.
                                i_documentOutputProgressChangedDelegate.Invoke(true);
                            }

                            CDtSaveFileDialog cabinetSaveFiledialog = exportSettings.CabinetSaveDlg;

                            // Library file data exists only for the Cabinet destination;
                            // FileSystem and Therefore exports pass `null` to `export`.
                            CDtLibraryFileData fileData = (cabinetSaveFiledialog == null) ? null : cabinetSaveFiledialog.GetFileData();

                            this.export(exportSettings, fileData, exportSettings.ThereforeProcessor);

                            if (cabinetSaveFiledialog != null)
                            {
                                // Recorded only after `export` returns normally, so a failed or
                                // thrown export leaves the last Cabinet path unchanged.
                                io_option.LastExportedCabinetPath = cabinetSaveFiledialog.SelectedPath;
                            }
                        }
                        finally
                        {
                            // 上位処理側へダイアログ起動が完了したことを終了処理として通知
                            if (i_documentOutputProgressChangedDelegate != null)
                            {
                                i_documentOutputProgressChangedDelegate.Invoke(false);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Out-of-memory is logged and rethrown rather than turned into a message box; the
                // `finally` cleanup still runs first.
                throw;
            }
            catch (CDtPrintRangeException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Default is the subclass range message; an empty chapter switches to MG_ITE_0194.
                // Both are shown with a warning-format code built from the exception's module ID
                // and return code.
                string message = this.OutputRangeErrorMessageID;
                if (ex.IsEmptyChapter)
                {
                    message = "MG_ITE_0194";
                }
                CDtCommonMessageBox.ShowMessageBox(m_mainWindow, message, CDtCommonMessageBox.FormatWarningCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Library exceptions show the common message with the exception's own module ID
                // and return code.
                CDtCommonMessageBox.ShowMessageBox(m_mainWindow, CommonExportErrorMessageID, CDtCommonMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Any other exception shows the common message with module "IDO" and the subclass
                // `ExportErrorCode` as the code.
                CDtCommonMessageBox.ShowMessageBox(m_mainWindow, CommonExportErrorMessageID, CDtCommonMessageBox.FormatErrorCode("IDO", (int)ExportErrorCode));
            }
            finally
            {
                // Runs on success, failure and when the range check rejected the settings: the
                // Cabinet dialog is disposed and cleared, and the Therefore processor gets
                // `EndAccess` before `Dispose`.
                if (exportSettings != null)
                {
                    if (exportSettings.CabinetSaveDlg != null)
                    {
                        exportSettings.CabinetSaveDlg.Dispose();
                        exportSettings.CabinetSaveDlg = null;
                    }

                    if (exportSettings.ThereforeProcessor != null)
                    {
                        exportSettings.ThereforeProcessor.EndAccess();
                        exportSettings.ThereforeProcessor.Dispose();
                    }
                }

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Export", null);
            }
        }

        /// <summary>RangeチェックBooklet印刷チェックフラグ</summary>
        /// <param name="i_outputRange">出力範囲</param>
        /// <returns>出力可否</returns>
        protected abstract bool checkOutputRangeBookletPrinting(CDtOutputRange i_outputRange);

        /// <summary>
        /// 書き出し処理の完了時の処理
        /// </summary>
        /// <param name="i_sender">イベント通知送信オブジェクト</param>
        /// <param name="i_completed">完了イベント引数</param>
        protected void exportWorkerCompleted(object i_sender, RunWorkerCompletedEventArgs i_completed)
        {
            CDtExportArgs args = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".exportWorkerCompleted", "Argument1 = {0} : Argument2 = {1}", i_sender, i_completed);

                // `args` is `null` when the worker's `Result` is not a `CDtExportArgs`.
                args = i_completed.Result as CDtExportArgs;

                checkOutOfMemory(new CDtOutputArgs() { Result = args.Result }, this.m_outputResult);

                // Only a `Fail` result produces a message; any other result only goes through the
                // cleanup in `finally`.
                if (args != null && args.Result == DtBackgroundWorkerResult.Fail)
                {
                    if (m_outputResult == null)
                    {
                        // Without a detailed output result there is no module or return code, so
                        // the generic "IDO" code with `ExportErrorCode` is shown.
                        CDtCommonMessageBox.ShowMessageBox(args.Dialog, CommonExportErrorMessageID, CDtCommonMessageBox.FormatErrorCode("IDO", (int)ExportErrorCode));
                    }
                    else if (m_outputResult != null && m_outputResult.Result != DtOutputResultCode.Cancel)
                    {
                        string message;

                        // Detail text defaults to the formatted module ID and return code of the
                        // output result; only the PDF/A case replaces it.
                        string messageValue1 = CDtCommonMessageBox.FormatErrorCode(m_outputResult.ModuleId, m_outputResult.ReturnCode);
                        // Maps each output result code to a message ID, e.g.
                        // `OverwriteFilePathFailed` → MG_ITE_0016; codes not listed fall back to
                        // the subclass common message.
                        switch (m_outputResult.Result)
                        {
                            // 重ね合わせファイルパスが不正
                            case DtOutputResultCode.InvalidSuperimposeFilePath:
                                message = "MG_ITE_0025";
                                break;

                            // 上書き失敗
                            case DtOutputResultCode.OverwriteFilePathFailed:
                                message = "MG_ITE_0016";
                                break;

                            // 対象拡張データ削除権限なし
                            case DtOutputResultCode.FileNoAuthorityDeleteExtensionData:
                            // Both missing-authority codes share one message.
                            case DtOutputResultCode.FileNoAuthorityEditLicenceExtension:
                                message = "MG_ITE_0121";
                                break;

                            // 重ね合わせファイルと合成したPDFは、PDF/A-1b規格で出力できない
                            case DtOutputResultCode.CanNotExportPdfWithSuperimposeFileWhenPdfA1b:
                                message = "MG_ITE_0175";
                                break;

                            // Pdf/A-1b書き出しエラー
                            case DtOutputResultCode.ErrorOfPdfA:
                                message = "MG_ITE_0179";
                                CDtExportPdfResult exportPdfResult = m_outputResult as CDtExportPdfResult;
                                // PDF/Aエラー情報をエラーログに出力
                                if (exportPdfResult != null)
                                {
                                    // When the result is a PDF result, the detail text becomes the
                                    // PDF/A error code list instead of the module/return code
                                    // pair.
                                    messageValue1 = exportPdfResult.PdfAErrorInfo.ErrorCodesToString();
                                }
                                break;

                            // 一時ファイル作成失敗時のエラーメッセージ変更の為、処理を追加
                            case DtOutputResultCode.CreateTempFileFailed:
                                // An empty `TempDirectoryPath` means no work folder was set up,
                                // which gives MG_ITE_0083; otherwise the common message is used.
                                if (string.IsNullOrEmpty(args.TempDirectoryPath))
                                {
                                    message = "MG_ITE_0083";
                                }
                                else
                                {
                                    message = CommonExportErrorMessageID; // 一時ファイル削除失敗は、出力処理全体としてはエラーではない為、共通エラーメッセージを表示させる
                                }
                                break;

                            default:
                                message = CommonExportErrorMessageID;
                                break;
                        }
                        // Owned by the progress dialog, which is still open here and is closed
                        // only in `finally`.
                        CDtCommonMessageBox.ShowMessageBox(args.Dialog, message, messageValue1);
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                if (args != null)
                {
                    // Other exceptions are logged and marked as `Fail` on `args` but neither
                    // rethrown nor shown to the user.
                    args.Result = DtBackgroundWorkerResult.Fail;
                }
            }
            finally
            {
                // 引数の出力ダイアログは必ず閉じる
                if (args != null)
                {
                    if (args.Dialog != null)
                    {
                        // `DialogResult` is set before `Close`, and the reference is cleared
                        // afterwards.
                        args.Dialog.DialogResult = true;
                        args.Dialog.Close();
                        args.Dialog = null;

                        CDtDefines.Logger.LogPerformance("#MeasuringPoint_CloseExportingDialog");
                    }
                }

                // 引数の作業用ディレクトリが設定されている場合は必ず削除する
                if (args != null)
                {
                    if (!string.IsNullOrEmpty(args.TempDirectoryPath))
                    {
                        // Runs after the dialog is closed; errors from the deletion are swallowed
                        // inside `deleteTempDirectory`.
                        deleteTempDirectory(args.TempDirectoryPath);
                    }
                }

                BackgroundWorker worker = i_sender as BackgroundWorker;
                if (worker != null)
                {
                    // The worker that raised this event is disposed here, so it cannot be reused
                    // for another run.
                    worker.Dispose();
                }

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".exportWorkerCompleted", null);
            }
        }

        /// <summary>
        /// 作業用ディレクトリの削除を行います。
        /// </summary>
        /// <param name="i_tempDirectoryPath">作業用ディレクトリのパス</param>
        private static void deleteTempDirectory(string i_tempDirectoryPath)
        {
            try
            {
                // The existence check skips folders that are already gone; every exception from
                // the deletion is swallowed.
                if (Directory.Exists(i_tempDirectoryPath))
                {
                    // 作業フォルダを削除する
                    CDtTemporaryFolderCreater.DeleteFolder(i_tempDirectoryPath);
                }
            }
            catch (Exception)
            {
                // 本関数が呼ばれた場合、下位層で出力処理はされているためエラーにしない
            }
        }

        /// <summary>
        /// 原稿ページの出力範囲をチェックするコールバック
        /// </summary>
        /// <param name="i_targetRange">出力範囲</param>
        /// <returns>チェック結果</returns>
        protected DtCheckOutputRangeResult CheckManuscriptPageRangeCallback(CDtOutputRange i_targetRange)
        {
            // Manuscript-page variant: passes `true` so the range is checked with
            // `InitializeExportManuscript`.
            return checkExportRange(i_targetRange, true);
        }

        /// <summary>
        /// 印刷ページの出力範囲をチェックするコールバック
        /// </summary>
        /// <param name="i_targetRange">出力範囲</param>
        /// <returns>チェック結果</returns>
        protected DtCheckOutputRangeResult CheckPrintPageRangeCallback(CDtOutputRange i_targetRange)
        {
            // Print-page variant: passes `false` so the range is checked with `InitializeExport`.
            return checkExportRange(i_targetRange, false);
        }

        /// <summary>
        /// 保存先の選択と保存ダイアログの表示を行い、エクスポートの設定を作成する
        /// </summary>
        /// <param name="io_option">書き出しオプション</param>
        /// <param name="i_exportDestination">保存先</param>
        /// <returns>エクスポートの設定。キャンセルされた場合はnull</returns>
        private CDtExportSettings createExportSettings(CDtExportOption io_option, DtSaveDestination i_exportDestination)
        {
            // Stays `null`, meaning cancel, when the destination dialog returns `None` or the
            // chosen save dialog returns `null`.
            CDtExportSettings exportSettings = null;

            // 保存先選択ダイアログ呼出し
            DtSaveDestination destination = CDtExportDialogHelper.ShowExportDestinationDialog(m_mainWindow, i_exportDestination);
            if (destination != DtSaveDestination.None)
            {
                CDtSaveFileDialogData dialogData = new CDtSaveFileDialogData();
                dialogData.OwnerWindow = m_mainWindow;
                dialogData.ExportOption = io_option;
                // Preselects the first filter entry of the save dialog.
                dialogData.FilterIndex = 1;
                // Detail settings are loaded before the subclass hook `SetSaveFileDialogData`, so
                // the subclass sees and can adjust the filled dialog data.
                dialogData.SetDetailSettingList(LoadDetailSettingData(io_option));
                SetSaveFileDialogData(dialogData);

                switch (destination)
                {
                    case DtSaveDestination.Cabinet:
                        exportSettings = CDtExportDialogHelper.ShowCabinetSaveFileDialog(dialogData);
                        break;

                    case DtSaveDestination.FileSystem:
                        exportSettings = CDtExportDialogHelper.ShowCommonSaveFileDialog(dialogData);
                        break;

                    case DtSaveDestination.Therefore:
                        CDtT4MultiFileProcessor thereforeProcessor = null;
                        // Called by the Therefore dialog with a file name. Each call creates a new
                        // processor and stores it in the captured variable. It returns the
                        // processor's file path only if both `StartAccess` and `PreviewUpload`
                        // succeed, otherwise an empty string.
                        Func<string, string> getUploadFilePath = (string i_fileName) =>
                        {
                            string filePath = "";
                            thereforeProcessor = new CDtT4MultiFileProcessor(m_mainWindow, i_fileName);
                            if (thereforeProcessor.StartAccess() && thereforeProcessor.PreviewUpload())
                            {
                                filePath = thereforeProcessor.FilePath;
                            }
                            return filePath;
                        };
                        exportSettings = CDtExportDialogHelper.ShowThereforeSaveFileDialog(dialogData, getUploadFilePath);
                        if (exportSettings != null)
                        {
                            // The processor from the most recent callback is attached only when
                            // the dialog was not cancelled; `Export` ends access to it and
                            // disposes it in its `finally`.
                            exportSettings.ThereforeProcessor = thereforeProcessor;
                        }
                        break;

                    default:
                        // Any other destination value throws; `Export` catches it as a general
                        // exception.
                        throw new InvalidOperationException("保存選択先が不正");
                }

                if (exportSettings != null)
                {
                    // 一時フォルダへ出力する場合は出力先を作業用ディレクトリに変更する
                    if (exportSettings.IsTempDirectory)
                    {
                        // Replaces the output directory with a fresh numbered work folder and
                        // keeps the file name.
                        changeSaveDirectory(exportSettings);
                    }

                    // 詳細設定が実行された場合は設定を保存する
                    if (exportSettings.IsExecutedDetailSetting)
                    {
                        // Detail settings are saved only when the user actually ran the detail
                        // setting.
                        SaveDetailSettingData(new List<object>() { exportSettings.DetailSettingData });
                    }
                }
            }

            return exportSettings;
        }

        /// <summary>
        /// 出力範囲のチェックを行う
        /// </summary>
        /// <param name="i_targetRange">出力範囲</param>
        /// <param name="i_isExportManuscriptPage">原稿ページを出力する場合はtrue</param>
        /// <returns>チェック結果</returns>
        private DtCheckOutputRangeResult checkExportRange(CDtOutputRange i_targetRange, bool i_isExportManuscriptPage)
        {
            // Stays `Valid` unless the range is empty or the facade throws one of the two range
            // exceptions below; other exceptions propagate.
            DtCheckOutputRangeResult result = DtCheckOutputRangeResult.Valid;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".checkExportRange", "Argument1 = {0} : Argument2 = {1}", i_targetRange, i_isExportManuscriptPage);

                // A null or empty range value is rejected without calling the facade.
                if (string.IsNullOrEmpty(i_targetRange.RangeValue))
                {
                    result = DtCheckOutputRangeResult.InvalidRange;
                }
                else if (i_isExportManuscriptPage)
                {
                    // No return value is read; the range counts as valid when initialization does
                    // not throw.
                    DocumentOutputFacade.InitializeExportManuscript(i_targetRange);
                }
                else
                {
                    DocumentOutputFacade.InitializeExport(i_targetRange);
                }
            }
            catch (CDtPrintRangeException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // `IsEmptyChapter` separates an empty chapter from a range that is invalid in any
                // other way.
                if (ex.IsEmptyChapter)
                {
                    result = DtCheckOutputRangeResult.EmptyChapter;
                }
                else
                {
                    result = DtCheckOutputRangeResult.InvalidRange;
                }
            }
            catch (CDtPrintRangeCharacterException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Invalid characters in the range text get their own result value.
                result = DtCheckOutputRangeResult.InvalidCharacter;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".checkExportRange", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 出力先を作業用ディレクトリに変更する
        /// </summary>
        /// <param name="i_exportSettings">エクスポートの設定</param>
        private static void changeSaveDirectory(CDtExportSettings i_exportSettings)
        {
            // Base is the `Export` folder under the local temp path for "IntegrateEditor".
            string exportTempPath = Path.Combine(CDtUtility.GetLocalTempPath("IntegrateEditor"), EXPORT_TEMPFOLDER_NAME);

            // 存在しない番号のフォルダを作業用ディレクトリとする
            int index = 0;
            // Probes numbered subfolders from "0" upward; if "0" and "1" exist, the loop stops at
            // "2". Invariant culture keeps the folder names plain digits.
            string tempDirectoryPath = Path.Combine(exportTempPath, index.ToString(CultureInfo.InvariantCulture));
            while (Directory.Exists(tempDirectoryPath))
            {
                index++;
                tempDirectoryPath = Path.Combine(exportTempPath, index.ToString(CultureInfo.InvariantCulture));
            }

            // `Directory.CreateDirectory` also creates any missing parent folders.
            Directory.CreateDirectory(tempDirectoryPath);

            // Only the file name is kept, e.g. `C:\docs\a.docx` becomes `<temp>\Export\2\a.docx`.
            string outputPath = Path.Combine(tempDirectoryPath, Path.GetFileName(i_exportSettings.OutputPath));
            i_exportSettings.OutputPath = outputPath;
        }
        #endregion

        #region プロパティ

        /// <summary>エクスポート常用データ作成エラー</summary>
        protected abstract CDtDefines.DtErrorCode ExportErrorCode
        {
            // Used as the error code, with module "IDO", for failures that carry no module/return
            // code of their own.
            get;
        }

        /// <summary>共通エクスポートエラー メッセージID</summary>
        protected abstract string CommonExportErrorMessageID
        {
            // Shown for generic failures both in `Export` and in the completion handler's fallback
            // cases.
            get;
        }

        /// <summary>出力範囲が不正な時のエラーメッセージID</summary>
        protected abstract string OutputRangeErrorMessageID
        {
            // Default message in `Export` for range errors that are not empty-chapter errors.
            get;
        }

        /// <summary>文書ファイルからエクスポートを試みます。</summary>    
        /// <param name="i_exportSettings">エクスポートの設定</param>
        /// <param name="i_libraryFileData">保存先ライブラリファイルデータ</param>
        /// <param name="i_thereforeProcessor">Therefore機能処理</param>
        /// <exception cref="CDtConvertCancelException">処理がユーザーにより取り消された</exception>
        protected abstract void export(CDtExportSettings i_exportSettings, CDtLibraryFileData i_libraryFileData, CDtT4FileProcessor i_thereforeProcessor);

        /// <summary>
        /// 出力設定リストを読み込みます
        /// </summary>
        /// <param name="i_option">出力オプション</param>
        protected abstract IList<object> LoadDetailSettingData(CDtExportOption i_option);
        
        /// <summary>
        /// 出力設定リストを保存します
        /// </summary>
        /// <param name="i_saveSetting">出力設定データ</param>
        protected abstract void SaveDetailSettingData(IList<object> i_saveSetting);

        /// <summary>
        /// 保存ファイルダイアログのプロパティを設定する
        /// </summary>
        /// <param name="io_dialogData">設定データ</param>
        protected abstract void SetSaveFileDialogData(CDtSaveFileDialogData io_dialogData);

        #endregion
    
        #region フィールド

        /// <summary>ログ出力用クラス名</summary>
        protected const string LOG_CLASS_NAME = "CDtExportProcessor";

        /// <summary>出力時の一時フォルダ名</summary>
        protected const string EXPORT_TEMPFOLDER_NAME = "Export";

        /// <summary>リソース破棄判定用</summary>
        private bool m_disposed = false;

        /// <summary>CancellationTokenの取り出し用トークン</summary>
        protected CancellationTokenSource m_cancellationTokenSource;

        /// <summary>PDF出力ダイアログ</summary>
        protected CDtPdfExportingDialog m_pdfExportingDialog;

        #endregion

        #region コンストラクタ

        /// <summary>プロセッサの初期化</summary>
        protected CDtExportProcessor()
            : base()
        {
        }

        /// <summary>プロセッサのインスタンスを作成する</summary>
        /// <param name="i_mainWindow">メインウィンドウへの参照</param>
        /// <param name="i_desktopDocumentModel">対象を示すDesktopDocumentModel</param>
        public CDtExportProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base(i_mainWindow, i_desktopDocumentModel)
        {
        }

        #endregion

        #region 内部クラス

        /// <summary>書き出し処理の引数</summary>
        protected abstract class CDtExportArgs
        {
            /// <summary>インスタンスの初期化</summary>
            private CDtExportArgs()
            {
            }

            /// <summary>インスタンスを作成する</summary>
            /// <param name="i_ownerWindow">出力中ダイアログ</param>
            /// <param name="i_libraryFileData">保存先ライブラリファイルデータ</param>
            /// <param name="i_thereforeProcessor">Therefore機能処理</param>
            public CDtExportArgs(Window i_ownerWindow, CDtLibraryFileData i_libraryFileData, CDtT4FileProcessor i_thereforeProcessor)
            {
                // Progress dialog that the completion handler shows messages over and then closes.
                Dialog = i_ownerWindow;
                LibraryFileData = i_libraryFileData;
                ThereforeProcessor = i_thereforeProcessor;
                // An empty path tells the completion handler not to delete anything; for
                // `CreateTempFileFailed` it selects MG_ITE_0083.
                TempDirectoryPath = string.Empty;
                // Starts at `None`; the completion handler reports errors only when it becomes
                // `Fail`.
                Result = DtBackgroundWorkerResult.None;
            }

            /// <summary>出力中ダイアログ</summary>
            public Window Dialog
            {
                // Cleared by the completion handler after the dialog is closed.
                get;
                set;
            }

            /// <summary>処理結果</summary>
            public DtBackgroundWorkerResult Result
            {
                get;
                set;
            }

            /// <summary>保存先ライブラリファイルデータ</summary>
            public CDtLibraryFileData LibraryFileData
            {
                get;
                private set;
            }

            /// <summary>Therefore機能処理</summary>
            public CDtT4FileProcessor ThereforeProcessor
            {
                get;
                private set;
            }

            /// <summary>作業用ディレクトリのパス</summary>
            public string TempDirectoryPath
            {
                // A non-empty value makes the completion handler delete this folder.
                get;
                set;
            }
        }

        #endregion
    }
}
