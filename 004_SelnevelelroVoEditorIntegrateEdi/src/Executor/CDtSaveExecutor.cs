/*
 * Runs the editor's save operations: overwrite save, save-as, temporary PDF save, the save prompt
 * shown on close, a synchronous manuscript PDF save, and save flows handed over to external
 * handlers. Command entry points pass a save delegate to saveExecuteCommonLogic, which fixes
 * pending editing, runs the delegate and then saveComplete. The delegate reaches save, which
 * checks the cache, prepares any DMS upload and runs saveCore on a BackgroundWorker while a modal
 * saving dialog blocks the UI thread. saveCore checks read-only state and other users' updates,
 * saves through the model facade or a takeover handler, and then uploads to DMS. Several fields
 * carry state between calls: the PDF-information message flags, takeover handlers that are set
 * only during the TakeOver calls, the temp-save flag, and a T4 processor that is kept after a
 * failed save-as upload until it is replaced or Dispose runs.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.DMS;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 保存実行をおこなうクラス
    /// </summary>
    class CDtSaveExecutor
    {
        //! DocumentModelとのインターフェース遮蔽クラス
        private CDtSaveExecutorDocumentModelFacade m_DocumentModelFacade;
        //! CommonStatusViewModel
        private CDtCommonStatusViewModel m_commonStatusViewModel;
        //! SaveManager
        private CDtSaveManager m_saveManager;
        //! UndoRedoManager
        private CDtUndoRedoManager m_undoRedoManager;
        // ローカルTempフォルダパスを取得する関数
        private Func<string, string> m_FuncGetLocalTempPathEveryWindowAndCreateFolder;
        //! ファイル保存完了通知
        private OnSaved m_fileSaved;
        //! ウィンドウタイトルセット
        private Action m_setWindowTitle;
        //! ファイルロック制御終了コールバック
        private EndFileLockControlCallback m_EndFileLockControlCallback;
        //! iWBをO.アーキテクチャ指定保存失敗の通知をしたか
        private bool m_showedFailedToSetOpenedFileAsIwbOriginalDocument;

        // 名前を付けて保存でDMSアップロードに失敗したときのT4ファイルプロセッサ。
        // エディタ終了時まで保持し、破棄する。
        private CDtT4FileProcessor m_FailedUploadT4FileProcessor;
        //! 保存前チェック処理（"PDF保存情報メッセージ出力"）を保存契機
        //  （保存、名前を付けて保存してiwb）ごとに、１度のみ行うように判定するフラグ。
        private bool m_calledShowMsgPdfSaveHasIwbInfo;
        //! "PDF保存情報メッセージ出力"後に上書き保存・iwb保存したか。
        private bool m_SavedAfterShowMsgPdfSaveHasIwbInfo;
        //! が"PDF保存情報メッセージ出力"後に上書き保存・iwb保存したあとで編集したか判定
        private bool m_EditedAfterSavedAfterShowMsgPdfSavehasIwbInfo;

        //! m_setWindowTitle()において、一時ファイル保存とそれ以外を区別するためのフラグ
        private bool m_SavingTempFolder;

        // TakeOverSaveEventHandler
        private TakeOverSaveEventHandler m_TakeOverSaveEventHandler;
        // TakeOverSaveAsEventHandler
        private TakeOverSaveAsEventHandler m_TakeOverSaveAsEventHandler;


        /// <summary>
        /// デフォルトコンストラクタ(隠蔽)
        /// </summary>
        private CDtSaveExecutor()
        {
            // Being private, this constructor keeps outside callers on the internal constructor,
            // which supplies every dependency; its body only logs entry and exit.
            try
            {
                // Many methods in this class log their start inside try and their end inside
                // finally, so the end entry is written even when the body throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // 処理なし
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editorParameter">エディタパラメータ</param>
        /// <param name="i_fileSaved">保存完了時の処理</param>
        /// <param name="i_setWindowTitle">ウインドウタイトル設定時の処理</param>
        /// <param name="endFileLockControlCallback">ファイルロック制御終了コールバック</param>
        internal CDtSaveExecutor(CDtEditorParameter i_editorParameter, OnSaved i_fileSaved, Action i_setWindowTitle, EndFileLockControlCallback endFileLockControlCallback)
        {
            try
            {
                // Only the first two of the four arguments are written to the log.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_editorParameter, i_fileSaved);
                // The editor parameter and its CommonStatusViewModel are dereferenced with no null
                // check, so a null here throws before any other field is assigned.
                m_commonStatusViewModel = i_editorParameter.CommonStatusViewModel;
                // The facade is built once from the document model that is current at
                // construction, and every later Save, SaveAs and document-name call goes through
                // it.
                m_DocumentModelFacade = new CDtSaveExecutorDocumentModelFacade(m_commonStatusViewModel.DocumentViewModel.DocumentModel);
                m_saveManager = i_editorParameter.SaveManager;
                // Registers onEdited with the save manager, which lets this executor learn about
                // edits made after a save that followed the PDF-information message.
                m_saveManager.SetOnEdited(onEdited);
                m_undoRedoManager = i_editorParameter.UndoRedoManager;
                // Keeps the per-window temp folder function; saveAs passes it to
                // SetSaveAsDialogResult when it builds the save-as target.
                m_FuncGetLocalTempPathEveryWindowAndCreateFolder = i_editorParameter.Utility.GetLocalTempPathEveryWindowAndCreateFolder;
                m_fileSaved = i_fileSaved;
                m_setWindowTitle = i_setWindowTitle;
                m_EndFileLockControlCallback = endFileLockControlCallback;

                // All three PDF-information flags start false; checkSaveFormat, saveComplete and
                // onEdited move them forward, and SaveForClose reads the last one.
                m_calledShowMsgPdfSaveHasIwbInfo = false;
                m_SavedAfterShowMsgPdfSaveHasIwbInfo = false;
                m_EditedAfterSavedAfterShowMsgPdfSavehasIwbInfo = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ファイル保存コマンドの実行の処理
        /// </summary>
        /// <param name="param">引数</param>
        internal void FileSaveExecute(object param)
        {
            // The performance measuring point is logged before the try block, so it marks the
            // start of the command before any other work.
            CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartFileSave");
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", param);
                // Passes true so that the current editing mode fixes any in-progress edit before
                // saving; the command parameter is only logged, and the resulting DtSaveFileResult
                // is dropped because the user already gets feedback through dialogs.
                fileSaveExecute(true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 一時ファイル保存    Bridge＋で使用
        /// </summary>
        /// <returns>true:ファイルの保存に成功 false：ファイルの保存に失敗（ファイルの保存に失敗する場合は、エラーメッセージを世話しているので、別にエラーメッセージを表示する必要はない。）</returns>
        internal bool FileSave(bool isTempSave)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
                // The flag is raised before the save so that saveComplete skips the window title
                // update for a temp save, and finally clears it so later saves update the title
                // again.
                m_SavingTempFolder = isTempSave;
                // With isTempSave true the delegate inside fileSaveExecute goes straight to a PDF
                // save-as into the temp folder; with false this acts like the overwrite Save
                // command.
                DtSaveFileResult saveResult = fileSaveExecute(true, isTempSave);
                // True only when the Success flag is present; for example, a Cancel or Failure
                // result makes this return false.
                if ((saveResult == DtSaveFileResult.Success) || saveResult.HasFlag(DtSaveFileResult.Success))
                {
                    result = true;
                }
                return result;
            }
            finally
            {
                m_SavingTempFolder = false;
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// ファイル保存コマンドの実行の可否を決定する処理
        /// </summary>
        /// <param name="param">引数</param>
        /// <returns>実行可否</returns>
        internal bool FileSaveCanExecute(object param)
        {
            // Passes closing=false, so Save stays enabled whenever the mode can save, even if
            // nothing has been edited.
            return fileSaveCanExecute(false);
        }

        /// <summary>
        /// マニュ原稿PDF保存処理(動画サムネイル用)
        /// </summary>
        /// <param name="i_filePath">保存先パス</param>
        /// <param name="i_libraryFileData">名前を付けて保存先のファイル情報</param>
        /// <param name="i_isShowMessage">メッセージ表示有無</param>
        /// <param name="i_workingDialog">保存中ダイアログ</param>
        /// <param name="i_isSaveAs">名前を付けて保存か</param>
        /// <returns>保存処理の結果を返却する。</returns>
        internal CDtSaveResult ManuscriptPDFSaveSync(String i_filePath, CDtLibraryFileData i_libraryFileData, Boolean i_isShowMessage, Window i_workingDialog, Boolean i_isSaveAs)
        {
            // Unlike save, this path runs saveCore on the calling thread with no BackgroundWorker;
            // the caller's working dialog serves as the dispatcher target and as the owner of any
            // messages.
            CDtSaveResult saveResult = null;
            CDtDMSFileUploadExecutor dmsFileUploadExecutor = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtSaveExecutor." + CIwLogger.GetMethodName("ManuscriptPDFSaveSync"), null);
                // IsSaving stays true for the whole call and is cleared in finally, even if an
                // exception occurs.
                m_commonStatusViewModel.IsSaving = true;
                saveResult = new CDtSaveResult();

                CDtDocumentViewModel documentViewModel = m_commonStatusViewModel.DocumentViewModel;
                CDtDMSAccessData dmsAccessData = null;

                // For save-as the DMS target comes from the chosen library file (none if
                // i_libraryFileData is null); for overwrite it is the open document's current DMS
                // access data.
                if (i_isSaveAs)
                {
                    if (i_libraryFileData != null)
                    {
                        dmsAccessData = CDtDMSAccessData.CreateInstance(i_libraryFileData, null);
                    }
                }
                else
                {
                    dmsAccessData = documentViewModel.DMSAccessData;
                }

                // A null executor means there is nothing to upload, so the upload checks are
                // skipped and the save proceeds as a local save.
                dmsFileUploadExecutor = CDtDMSFileUploadExecutor.CreateInstance(dmsAccessData, m_commonStatusViewModel);

                Boolean uploadSuccess = true;
                if (dmsFileUploadExecutor != null)
                {
                    // PreviewUpload runs only when StartAccess succeeds; if either step fails the
                    // result becomes Cancel and the save is skipped, but EndAccess still runs in
                    // finally.
                    uploadSuccess = dmsFileUploadExecutor.StartAccess();
                    if (uploadSuccess)
                    {
                        uploadSuccess = dmsFileUploadExecutor.PreviewUpload();
                    }
                    if (!uploadSuccess)
                    {
                        saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                    }
                }

                if (uploadSuccess)
                {
                    // The current takeover handlers are copied into the arguments (they are null
                    // outside TakeOverSaveExecuteFlow and TakeOverSaveAsExecuteFlow), and
                    // i_isShowMessage decides whether saveCore shows errors or stores them in the
                    // arguments.
                    CDtSaveArgs saveArgs = new CDtSaveArgs(i_filePath, i_workingDialog, m_TakeOverSaveEventHandler, m_TakeOverSaveAsEventHandler, dmsFileUploadExecutor, i_isSaveAs, null, i_isShowMessage);
                    try
                    {
                        // Document model access is blocked and device settings changes are
                        // suspended while saving; End sits in finally so access is restored even
                        // if saveCore throws.
                        m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.Start();
                        using (m_commonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange())
                        {
                            saveCore(saveArgs);
                        }
                    }
                    finally
                    {
                        m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.End();
                    }
                    // Copies the outcome stored in saveArgs into saveResult, which saveComplete
                    // and the caller then read.
                    CDtSaveExecutorHelper.reflectSaveReseult(saveResult, saveArgs, dmsAccessData, i_filePath);

                    // saveComplete updates UI state, so it is marshalled to the dialog's
                    // dispatcher; it passes false, so the iWB original-document warning is never
                    // shown from this path.
                    i_workingDialog.Dispatcher.Invoke(() =>
                    {
                        // 保存完了
                        saveComplete(saveResult, false);
                    });
                }
            }
            catch (Exception e)
            {
                // The helper turns any unexpected exception into the returned result code, so
                // callers receive a result object instead of an exception.
                saveResult.SaveFileResult = CDtSaveExecutorHelper.UnexpectedExceptionHandleForSave(e);
            }
            finally
            {
                // 保存中を解除してからファイル情報更新
                m_commonStatusViewModel.IsSaving = false;
                // アップロードリソース解放
                if (dmsFileUploadExecutor != null)
                {
                    // EndAccess pairs with the StartAccess call above and runs whether the upload
                    // checks passed, failed or threw.
                    dmsFileUploadExecutor.EndAccess();
                }
                CDtDefines.Logger.LogFunctionEnd("CDtSaveExecutor." + CIwLogger.GetMethodName("ManuscriptPDFSaveSync"), "Return = {0}", saveResult);
            }
            return saveResult;
        }

        /// <summary>
        /// ファイル保存コマンドの実行の処理(共通部分)
        /// </summary>
        /// <param name="callFixEditing">編集を固定するか</param>
        /// <param name="tempSaving">仮保存中か否か</param>
        /// <returns>保存処理の結果</returns>
        private DtSaveFileResult fileSaveExecute(bool callFixEditing, bool tempSaving = false)
        {
            // Failure remains the result if an exception escapes the delegate and is caught below.
            DtSaveFileResult result = DtSaveFileResult.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", callFixEditing);
                // The save is wrapped in a delegate so that saveExecuteCommonLogic can set
                // IsSaving and fix editing before any dialog or file work begins.
                Func<CDtSaveResult> saveFunc = () =>
                {
                    CDtSaveResult saveResult = new CDtSaveResult();
                    CDtDocumentViewModel docViewModel = m_commonStatusViewModel.DocumentViewModel;

                    // Branch order matters: a temp save always wins; a document with no save path,
                    // or one open read-only, goes to the full save-as dialog; only then is an
                    // overwrite considered.
                    if (tempSaving)
                    {
                        saveResult = saveAs(DtSelectableSaveAsFileFormat.PDF, DtSaveDestination.TempFolder);
                    }
                    else if (string.IsNullOrEmpty(docViewModel.SaveFilePath) || m_commonStatusViewModel.ReadOnly)
                    {
                        saveResult = saveAs(DtSelectableSaveAsFileFormat.All, DtSaveDestination.None);
                    }
                    else
                    {
                        // 保存形式の確認
                        switch (CDtSaveExecutorHelper.checkSaveFormat(docViewModel.SaveFilePath, m_commonStatusViewModel.DocumentViewModel, m_saveManager, ref m_calledShowMsgPdfSaveHasIwbInfo, m_SavedAfterShowMsgPdfSaveHasIwbInfo, m_commonStatusViewModel.IsEnding))
                        {
                            case DtCheckSaveFormatResult.SameFormat:
                                // Overwrites the current path with the current DMS data; since no
                                // PDF settings are given, saveCore takes the plain Save path when
                                // that path equals the opened file.
                                saveResult = save(docViewModel.SaveFilePath, false, docViewModel.DMSAccessData, null);
                                break;

                            case DtCheckSaveFormatResult.IWB:
                                // The format check asked for an iwb save, so the user picks a new
                                // iwb file through the save-as flow without the destination being
                                // preset.
                                saveResult = saveAs(DtSelectableSaveAsFileFormat.IWB, DtSaveDestination.None);
                                break;

                            case DtCheckSaveFormatResult.Cancel:
                                // Returns at once; saveExecuteCommonLogic then passes the Cancel
                                // to saveComplete, which does nothing for a cancelled save apart
                                // from the focus fix, the flag reset and the log entry.
                                saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                                return saveResult;

                            default:
                                // An unexpected check result throws; the catch in
                                // saveExecuteCommonLogic handles it, so the caller sees that
                                // method's saveResult instead of an exception.
                                throw new InvalidOperationException("Invalid");
                        }
                    }

                    return saveResult;
                };

                // Holds the outcome of the whole save flow, including the Cancel and Saved cases
                // that come from fixing the edit.
                result = saveExecuteCommonLogic(callFixEditing, saveFunc);
            }
            catch (Exception e)
            {
                // Reached only if something outside saveExecuteCommonLogic's own catch throws;
                // result is then still Failure.
                CDtSaveExecutorHelper.UnexpectedExceptionHandle(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ファイル保存コマンドの実行の可否を決定する処理(共通部分)
        /// </summary>
        /// <param name="closing">終了か</param>
        /// <returns>実行可否</returns>
        private bool fileSaveCanExecute(bool closing)
        {
            // Any mode that cannot save disables the command; during closing, a document with no
            // unsaved edits also yields false, so no prompt is shown.
            bool result = true;
            if (!m_commonStatusViewModel.ModeManager.CurrentEditingMode.CanSave())
            {
                result = false;
            }
            else if (closing && !m_saveManager.IsEdited())
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 名前を付けて保存　コマンドの実行の処理
        /// </summary>
        /// <param name="param">引数</param>
        internal void FileSaveAsExecute(object param)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", param);
                // The trigger argument's CommandParameter, when set, is a DtSaveDestination that
                // preselects where to save; when it is null, None makes saveAs show the
                // destination chooser.
                CDtTriggerActionCommandArgs triggerParam = param as CDtTriggerActionCommandArgs;

                DtSaveDestination saveDestination = DtSaveDestination.None;
                if (triggerParam.CommandParameter != null)
                {
                    saveDestination = (DtSaveDestination)triggerParam.CommandParameter;
                }

                // Passes true so the current mode fixes its in-progress edit before the save-as
                // starts.
                fileSaveAsExecute(true, saveDestination);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }



        /// <summary>
        /// 名前を付けて保存コマンドの実行の可否を決定する処理
        /// </summary>
        /// <param name="param">引数</param>
        /// <returns>実行可否</returns>
        internal bool FileSaveAsCanExecute(object param)
        {
            // The command is enabled only when the current mode can save; when a destination is
            // preset, ExistsSaveDestination must also confirm it.
            bool result = true;
            if (!m_commonStatusViewModel.ModeManager.CurrentEditingMode.CanSave())
            {
                result = false;
            }
            else
            {
                result = true;
            }

            if (result)
            {
                CDtTriggerActionCommandArgs triggerParam = param as CDtTriggerActionCommandArgs;
                if (triggerParam.CommandParameter != null)
                {
                    DtSaveDestination saveDestination = (DtSaveDestination)triggerParam.CommandParameter;
                    // Lets a menu entry for a specific destination disable itself when that
                    // destination is not available.
                    result = CDtSelectSaveDestinationManager.ExistsSaveDestination(saveDestination);
                }
            }

            return result;
        }

        /// <summary>
        /// ファイル保存コマンドの実行の処理(共通部分)
        /// </summary>
        /// <param name="callFixEditing">編集を固定するか</param>
        /// <param name="saveDestination">保存先フォルダ</param>
        /// <returns>保存処理の結果</returns>
        private DtSaveFileResult fileSaveAsExecute(bool callFixEditing, DtSaveDestination saveDestination)
        {
            DtSaveFileResult result = DtSaveFileResult.Failure;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", callFixEditing);
                // Save-as always offers all formats; the format check inside saveAs can still
                // narrow the choice to iwb.
                Func<CDtSaveResult> saveFunc = () =>
                {
                    return saveAs(DtSelectableSaveAsFileFormat.All, saveDestination);
                };

                // Shares the edit-fixing, IsSaving handling and completion steps with the
                // overwrite path.
                result = saveExecuteCommonLogic(callFixEditing, saveFunc);
            }
            catch (Exception e)
            {
                // As in fileSaveExecute, the result stays Failure if an exception reaches this
                // point.
                CDtSaveExecutorHelper.UnexpectedExceptionHandle(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 編集内容保存確認の処理
        /// </summary>
        /// <returns>処理継続可否</returns>
        internal bool SaveForClose()
        {
            // The return value tells the caller to stop closing when true: a Cancel choice, a
            // failed or cancelled save, or a declined PDF-information warning all return true; any
            // other outcome returns false.
            bool continueProcess = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // 終了が可能か判定
                bool canSave = false;
                // closing=true means the prompt appears only when the mode can save and the save
                // manager reports unsaved edits.
                canSave = fileSaveCanExecute(true);
                if (canSave)
                {
                    string documentName = m_commonStatusViewModel.DocumentViewModel.DocumentName;

                    // メッセージを表示しアクティブにする
                    CDtUIUtility.SetCurrentWindowActiveAndTopMostAndNormal();
                    // 1.	編集内容が変更されていることを利用者に確認する
                    DtMessageResult viewResult = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0026", documentName);

                    if (DtMessageResult.Cancel.Equals(viewResult))
                    {
                        // 編集内容保存確認[Cancel]
                        continueProcess = true;
                        return continueProcess;
                    }
                    else if (DtMessageResult.Yes.Equals(viewResult))
                    {
                        DtSaveFileResult saveResult = DtSaveFileResult.Cancel;
                        // 編集内容保存確認[Yes]
                        // 2.	「1.」でOKが選択された場合、「ファイル | 上書き保存」の処理を実行する
                        saveResult = fileSaveExecute(false);

                        // 3.	「2.」でCancelもしくは失敗した場合、終了処理を中断する
                        if (saveResult.HasFlag(DtSaveFileResult.Cancel) || saveResult.HasFlag(DtSaveFileResult.Failure))
                        {
                            continueProcess = true;
                            return continueProcess;
                        }
                    }
                    else if (DtMessageResult.No.Equals(viewResult))
                    {
                        // 編集内容保存確認[No]
                        // 4.	「1.」でNoが選択された場合、PdfにIWB情報が記録されていれば警告を出す
                        if (!CDtSaveExecutorHelper.CheckPdfHasInfoOfOnlyIwbScopeForClose(m_commonStatusViewModel.DocumentViewModel.SaveFilePath, m_saveManager))
                        {
                            continueProcess = true;
                            return continueProcess;
                        }
                    }
                }
                else
                {
                    // With nothing to save, the warning appears only if the document was edited
                    // after a save that followed the PDF-information message (see onEdited).
                    if (m_EditedAfterSavedAfterShowMsgPdfSavehasIwbInfo)
                    {
                        // 「PDF保存情報メッセージ」の出力後に保存し、その後編集した場合は警告を出す
                        if (!CDtSaveExecutorHelper.CheckPdfHasInfoOfOnlyIwbScopeForClose(m_commonStatusViewModel.DocumentViewModel.SaveFilePath, m_saveManager))
                        {
                            continueProcess = true;
                            return continueProcess;
                        }
                    }
                }
                // Reaching here means closing may continue, so false is returned.
                return continueProcess;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", continueProcess);
            }
        }

        /// <summary>
        /// 編集された場合に呼ばれる。
        /// </summary>
        private void onEdited()
        {
            // Edits count only after a save that followed the PDF-information message; once set,
            // the flag stays true because no member of this class clears it.
            if (m_SavedAfterShowMsgPdfSaveHasIwbInfo)
            {
                // 「PDF保存情報メッセージ」の出力後に上書き保存・iwb保存した場合のみ、編集したかを判定する。
                m_EditedAfterSavedAfterShowMsgPdfSavehasIwbInfo = true;
            }
        }

        /// <summary>
        /// 保存処理のフローを引き渡す
        /// </summary>
        /// <param name="takeOverSaveExecute">TakeOverSaveEventHandler</param>
        /// <param name="takeOverSaveAsExecute">TakeOverSaveAsEventHandler</param>
        /// <returns>保存処理の結果</returns>
        public DtSaveFileResult TakeOverSaveExecuteFlow(TakeOverSaveEventHandler takeOverSaveExecute, TakeOverSaveAsEventHandler takeOverSaveAsExecute)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
                // The handlers are kept in fields only for this call; save and
                // ManuscriptPDFSaveSync copy them into CDtSaveArgs, and finally clears them so
                // ordinary saves go back to the model facade.
                m_TakeOverSaveEventHandler = takeOverSaveExecute;
                m_TakeOverSaveAsEventHandler = takeOverSaveAsExecute;
                // callFixEditing is false, so an external flow saves without first fixing the
                // current edit in the mode.
                return fileSaveExecute(false);
            }
            finally
            {
                m_TakeOverSaveEventHandler = null;
                m_TakeOverSaveAsEventHandler = null;
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 名前を付けて保存の保存処理のフローを引き渡す
        /// </summary>
        /// <param name="takeOverSaveExecute">TakeOverSaveEventHandler</param>
        /// <param name="takeOverSaveAsExecute">TakeOverSaveAsEventHandler</param>
        /// <returns>保存処理の結果</returns>
        public DtSaveFileResult TakeOverSaveAsExecuteFlow(TakeOverSaveEventHandler takeOverSaveExecute, TakeOverSaveAsEventHandler takeOverSaveAsExecute)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
                // The same handler fields are used as in TakeOverSaveExecuteFlow; saveCore picks
                // one of the two handlers depending on whether it takes the save or the save-as
                // path.
                m_TakeOverSaveEventHandler = takeOverSaveExecute;
                m_TakeOverSaveAsEventHandler = takeOverSaveAsExecute;
                // None as the destination makes saveAs show the destination chooser.
                return fileSaveAsExecute(false, DtSaveDestination.None);
            }
            finally
            {
                m_TakeOverSaveEventHandler = null;
                m_TakeOverSaveAsEventHandler = null;
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }








        /// <summary>
        /// 保存実行コマンドの共通処理
        /// </summary>
        /// <param name="callFixEditing">編集中か</param>
        /// <param name="saveFunc">保存処理Func</param>
        /// <returns>保存処理の結果</returns>
        private DtSaveFileResult saveExecuteCommonLogic(bool callFixEditing, Func<CDtSaveResult> saveFunc)
        {
            // A fresh result is used so that the early Cancel return and the catch path both have
            // an object to read in finally and at the return.
            CDtSaveResult saveResult = new CDtSaveResult();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", callFixEditing);
                // IsSaving marks the whole flow, including dialogs, and is always cleared in
                // finally.
                m_commonStatusViewModel.IsSaving = true;

                // When callFixEditing is false, this default lets the flow go straight to the save
                // as if the edit had already been fixed.
                DtFixEditingResult fixResult = DtFixEditingResult.Edited;
                // 編集する最後の要素を編集終点として固定
                if (callFixEditing)
                {
                    // FixEditing can commit the last edited element, report that the user
                    // cancelled, or report that the mode already saved; the HasFlag checks below
                    // handle each case.
                    fixResult = m_commonStatusViewModel.ModeManager.CurrentEditingMode.FixEditing();
                }
                // キャンセルの場合、「戻る」
                if (fixResult.HasFlag(DtFixEditingResult.Cancel))
                {
                    saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                    // A cancelled fix returns Cancel at once, so saveFunc and saveComplete do not
                    // run.
                    return saveResult.SaveFileResult;
                }
                // 固定がされていない場合のみ保存
                if (!fixResult.HasFlag(DtFixEditingResult.Saved))
                {
                    // 保存実行
                    saveResult = saveFunc.Invoke();
                    // 保存完了
                    saveComplete(saveResult, true);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the save delegate or from saveComplete are handled here; the
                // value returned is whatever saveResult held when the exception occurred.
                CDtSaveExecutorHelper.UnexpectedExceptionHandle(e);
            }
            finally
            {
                m_commonStatusViewModel.IsSaving = false;
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", saveResult.SaveFileResult);
            }

            return saveResult.SaveFileResult;
        }

        /// <summary>
        /// 保存処理
        /// </summary>
        /// <param name="filePath">保存ファイルパス</param>
        /// <param name="IsSaveAs">名前を付けて保存か否か</param>
        /// <param name="dmsAccessData">DMSファイル情報</param>
        /// <param name="i_pdfSettingData">PDF設定情報</param>
        /// <returns>保存結果情報</returns>
        private CDtSaveResult save(string filePath, bool IsSaveAs, CDtDMSAccessData dmsAccessData, CDtPdfSettingsData i_pdfSettingData)
        {
            CDtSaveResult saveResult = new CDtSaveResult();

            CDtDMSFileUploadExecutor dmsFileUploadExecutor = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // キャッシュ確認
                if (!isValidCache(filePath))
                {
                    saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                }

                if (saveResult.SaveFileResult != DtSaveFileResult.Cancel)
                {
                    // As in ManuscriptPDFSaveSync, a null executor means a local save with no
                    // upload.
                    dmsFileUploadExecutor = CDtDMSFileUploadExecutor.CreateInstance(dmsAccessData, m_commonStatusViewModel);

                    if (dmsFileUploadExecutor != null)
                    {
                        // Any upload-preparation failure returns Cancel at once; the finally block
                        // still calls EndAccess.
                        Boolean uploadSuccess = dmsFileUploadExecutor.StartAccess();
                        if (uploadSuccess)
                        {
                            uploadSuccess = dmsFileUploadExecutor.PreviewUpload();
                        }
                        if (!uploadSuccess)
                        {
                            saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                            return saveResult;
                        }
                    }

                    // 保存中ダイアログ作成
                    CDtSavingDialog savingDialog = new CDtSavingDialog();
                    // The dialog's owner is the current thread window, so the modal dialog stays
                    // on top of the editor.
                    savingDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();

                    CDtSaveArgs saveArgs = null;
                    {
                        // Passing PDF settings makes saveCore take the save-as path even when the
                        // target equals the open file, because only that path applies the
                        // settings.
                        saveArgs = new CDtSaveArgs(filePath, savingDialog, m_TakeOverSaveEventHandler, m_TakeOverSaveAsEventHandler, dmsFileUploadExecutor, IsSaveAs, i_pdfSettingData);
                        try
                        {
                            m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.Start();
                            using (m_commonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange())
                            {
                                // 非同期実行設定
                                BackgroundWorker bw = new BackgroundWorker();

                                // BackgroundWorkerでファイル操作を非同期で実行
                                bw.DoWork += new DoWorkEventHandler(saveWorker);
                                // The work starts before ShowDialog; RunWorkerCompleted is raised
                                // through the UI thread's synchronization context, which cannot
                                // run until the dialog pumps messages, so subscribing after the
                                // start still catches it.
                                bw.RunWorkerAsync(saveArgs);
                                // BackgroundWorker完了イベント
                                bw.RunWorkerCompleted += (s, e) =>
                                    {
                                        // Disposes the worker once its work finishes; the handler
                                        // runs on the UI thread.
                                        bw.Dispose();
                                    };

                                // Blocks this UI-thread call in a nested message loop until
                                // saveWorker sets DialogResult from its finally block.
                                savingDialog.ShowDialog();
                            }
                        }
                        finally
                        {
                            // Restores document model access after the dialog closes, even if
                            // ShowDialog throws.
                            m_commonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.End();
                        }
                    }

                    // Copies the worker's outcome from saveArgs into saveResult for saveAs and
                    // saveComplete.
                    CDtSaveExecutorHelper.reflectSaveReseult(saveResult, saveArgs, dmsAccessData, filePath);

                }
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown unchanged; saveExecuteCommonLogic's catch then
                // handles them.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                if (dmsFileUploadExecutor != null)
                {
                    // Releases the upload session opened above whether the save succeeded, failed
                    // or threw.
                    dmsFileUploadExecutor.EndAccess();
                }

                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", saveResult);
            }

            return saveResult;
        }

        /// <summary>
        /// キャッシュ確認
        /// </summary>
        /// <param name="i_filePath">保存先ファイルパス</param>
        private bool isValidCache(string i_filePath)
        {
            bool result = false;
            // PDF以外の保存時のみキャッシュをチェック
            if (!CDtExtensions.IsMatchExtension(i_filePath, ".pdf"))
            {
                try
                {
                    // 表示デバイスを更新できない警告メッセージを表示させない
                    m_commonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;
                    if (!m_commonStatusViewModel.DocumentViewModel.IsValidCache())
                    {
                        // The warning is shown and result stays false, so save turns this into a
                        // Cancel.
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0201", CDtMessageBox.FormatWarningCode("ITE", 41));
                    }
                    else
                    {
                        result = true;
                    }
                }
                finally
                {
                    // 表示デバイスを更新できない警告メッセージの有効化
                    m_commonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 名前を付けて保存処理
        /// </summary>
        /// <param name="i_SelectableFormat">保存するファイル形式</param>
        /// <param name="i_saveDestination">保存先。未選択（DtSaveDestination.UnknownDestination）の場合は保存先選択ダイアログを表示する</param>
        /// <returns>保存結果情報</returns>
        private CDtSaveResult saveAs(DtSelectableSaveAsFileFormat i_SelectableFormat, DtSaveDestination i_saveDestination)
        {
            CDtSaveResult saveResult = new CDtSaveResult();


            CDtDMSAccessData dmsAccessData = null;
            CDtT4FileProcessor t4FileProcessorCreatedForNontemporaryFile = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Clears any override cursor so the dialogs below show the normal cursor.
                Mouse.OverrideCursor = null;

                DtSaveDestination saveDestination = i_saveDestination;

                // 保存先が選択されていない場合
                // 保存先選択のダイアログの表示
                if (saveDestination == DtSaveDestination.None)
                {
                    // The destination chooser's title comes from an application resource.
                    saveDestination = CDtSelectSaveDestinationManager.GetSaveDestination(CDtUIUtility.GetCurrentThreadWindow(), Application.Current.TryFindResource("GL_ITE_1006_0001").ToString());
                }

                // A None destination after the chooser means the user cancelled it.
                if (saveDestination == DtSaveDestination.None)
                {
                    // 保存先選択で「キャンセル」された場合
                    saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                    return saveResult;
                }

                DtSelectableSaveAsFileFormat saveFormat = i_SelectableFormat;
                string saveFilePath = "";

                CDtLibraryFileData libraryFileData = null;
                CDtPdfSettingsData pdfSettingData = null;

                // dialogResult starts false so the loop body runs at least once and repeats only
                // when the format check forces iwb.
                bool? dialogResult = false;
                // 保存前チェック処理でiwb保存となった場合、保存ファイル選択ダイアログに戻るループ
                do
                {
                    // The processor from a previous iteration is dropped before the dialog is
                    // shown again, so only the final choice's processor reaches CDtDMSAccessData.
                    t4FileProcessorCreatedForNontemporaryFile = null;
                    // Shows the save-as file dialog for the current format and destination, and
                    // returns the path, PDF settings, library file data and a T4 processor for a
                    // non-temporary file.
                    CDtSaveExecutorHelper.SetSaveAsDialogResult(saveFormat, saveDestination, m_commonStatusViewModel, m_FuncGetLocalTempPathEveryWindowAndCreateFolder, out dialogResult, out saveFilePath, out pdfSettingData, out libraryFileData, out t4FileProcessorCreatedForNontemporaryFile);
                    CDtDefines.Logger.LogCommand("CDtSaveExecutor." + CIwLogger.GetMethodName("saveAs"), "DialogResult={0}, SaveDestination={1}", dialogResult, saveDestination);
                    // A null or false dialog result both mean the user cancelled the file
                    // selection.
                    if (dialogResult != true)
                    {
                        // 保存先ファイル選択でキャンセルされた場合
                        saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                        return saveResult;
                    }
                    // "名前を付けて保存"のときの保存前チェック処理
                    if (saveFormat == DtSelectableSaveAsFileFormat.All)
                    {
                        // Example: the user picks a PDF with All formats, and the check returns
                        // IWB; saveFormat becomes IWB and the loop repeats; the second pass skips
                        // this check because the format is no longer All, so it ends when the
                        // dialog returns true.
                        switch (CDtSaveExecutorHelper.checkSaveFormat(saveFilePath, m_commonStatusViewModel.DocumentViewModel, m_saveManager, ref m_calledShowMsgPdfSaveHasIwbInfo, m_SavedAfterShowMsgPdfSaveHasIwbInfo, m_commonStatusViewModel.IsEnding))
                        {
                            case DtCheckSaveFormatResult.SameFormat:
                                break;

                            case DtCheckSaveFormatResult.IWB:
                                saveFormat = DtSelectableSaveAsFileFormat.IWB;
                                // iwb形式で保存先ファイル選択をやり直す。
                                dialogResult = false;
                                break;

                            case DtCheckSaveFormatResult.Cancel:
                                saveResult.SaveFileResult = DtSaveFileResult.Cancel;
                                return saveResult;

                            default:
                                throw new InvalidOperationException("Invalid");
                        }
                    }
                }
                while (dialogResult == false);

                // 「開いているファイルと別ファイルを選択」かチェック
                bool IsSaveAs = true;
                // Choosing the currently open path is treated as an overwrite, so the save-as-only
                // DMS steps (file lock release and finalizing) are skipped.
                if (CDtSaveExecutorHelper.IsSameFilePathSaveAs(m_commonStatusViewModel.DocumentViewModel.SaveFilePath, saveFilePath))
                {
                    IsSaveAs = false;
                }

                // Builds DMS access data from the chosen library file and its T4 processor; a
                // local file gives data that CreateInstance in save may reject, which leads to a
                // plain local save.
                dmsAccessData = CDtDMSAccessData.CreateInstance(libraryFileData, t4FileProcessorCreatedForNontemporaryFile);

                // Runs the save with the chosen path and settings; a same-path result uses
                // IsSaveAs false as decided above.
                saveResult = save(saveFilePath, IsSaveAs, dmsAccessData, pdfSettingData);
            }
            finally
            {
                // On Cancel or Failure the T4 processor from this save-as is disposed; when the
                // cancel came before the access data was built, the null-conditional in
                // disposeDMSAccessData makes this step do nothing.
                if (saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Cancel) || saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Failure))
                {
                    disposeDMSAccessData(dmsAccessData);
                }
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", saveResult);
            }


            return saveResult;
        }

        /// <summary>
        /// DMSファイル情報の破棄
        /// </summary>
        /// <param name="dmsAccessData">DMSAccessData</param>
        private void disposeDMSAccessData(CDtDMSAccessData dmsAccessData)
        {
            // The null-conditional lets callers pass null access data, as saveAs does after an
            // early cancel.
            CDtT4FileProcessor t4FileProcessor = dmsAccessData?.T4FileProcessor;

            // The processor kept after a failed save-as upload is left alone, so it lives until it
            // is replaced or Dispose runs.
            if (t4FileProcessor != null && t4FileProcessor != m_FailedUploadT4FileProcessor)
            {
                t4FileProcessor.Dispose();
                t4FileProcessor = null;
            }
        }

        /// <summary>
        /// 保存処理のバックグラウンド処理メソッド
        /// </summary>
        /// <param name="i_sender">呼び出し元</param>
        /// <param name="io_eventArgs">引数</param>
        private void saveWorker(object i_sender, DoWorkEventArgs io_eventArgs)
        {
            //本メソッドは別スレッドで動いている
            CDtSaveArgs saveArgs = null;
            // Runs on a BackgroundWorker thread, so any UI work below goes through the saving
            // dialog's dispatcher.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, io_eventArgs);
                saveArgs = io_eventArgs.Argument as CDtSaveArgs;
                // A failure inside saveCore is recorded in saveArgs, not thrown, because saveCore
                // catches its own exceptions.
                saveCore(saveArgs);
            }
            finally
            {
                // The dialog is closed in finally, so the UI thread waiting in ShowDialog is
                // released even if saveCore throws; Dispatcher.Invoke is synchronous, so the
                // worker waits until the close has run.
                if (saveArgs != null)
                {
                    // 保存中ダイアログを閉じる
                    saveArgs.SavingDialog.Dispatcher.Invoke(() =>
                        {
                        // Setting DialogResult on a window shown with ShowDialog closes it and
                        // returns control to save.
                        saveArgs.SavingDialog.DialogResult = true;
                        CDtDefines.Logger.LogPerformance("#MeasuringPoint_CloseSavingDialog");
                        });
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// 保存処理のバックグラウンド処理
        /// </summary>
        /// <param name="i_saveArgs">引数</param>
        private void saveCore(CDtSaveArgs i_saveArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtSaveExecutor." + CIwLogger.GetMethodName("saveCore"), "Argument1 = {0}", i_saveArgs);
                Exception exception = null;

                // 1.	読み取り専用判定を行う
                bool checkResult = CDtSaveExecutorHelper.CheckReadOnly(i_saveArgs, m_commonStatusViewModel);
                if (!checkResult)
                {
                    // 2.	読み取り専用の場合、メッセージを表示し、保存中ウィンドウを閉じる
                    if (i_saveArgs.IsShowMessage)
                    {
                        i_saveArgs.Result = DtBackgroundWorkerResult.Fail;
                        i_saveArgs.SavingDialog.Dispatcher.Invoke(() =>
                        {
                            // The message is owned by the saving dialog and shown on its thread,
                            // because this method may run on a worker thread.
                            CDtMessageBox.ShowMessageBox(i_saveArgs.SavingDialog, "MG_ITE_0070", CDtMessageBox.FormatErrorCode("ITE", 4));
                        });
                    }
                    return;
                }

                // 3.	開いているファイルへの保存かを判定し、他のユーザによる更新を確認する
                bool isSameFile = string.Equals(m_commonStatusViewModel.DocumentViewModel.DocumentFilePath, i_saveArgs.FilePath, StringComparison.OrdinalIgnoreCase);
                // A false result ends the save silently; the helper has already handled any dialog
                // for the update made by another user.
                bool anotherPersonUpdateDialogResult = CDtSaveExecutorHelper.CheckUpdatedByOtherUser(isSameFile, i_saveArgs, m_commonStatusViewModel);
                if (!anotherPersonUpdateDialogResult)
                {
                    return;
                }

                // 保存処理
                bool takeOverSaveResult = true;
                try
                {
                    // 保存失敗時に元に戻すためドキュメント名を退避しておく
                    string fileName = m_DocumentModelFacade.GetDocumentName();

                    if (isSameFile && i_saveArgs.PDFSettingData == null)
                    {
                        // Overwrite without PDF settings goes through the model's Save or the
                        // takeover save handler.
                        saveWorkerSave(i_saveArgs, ref takeOverSaveResult);
                    }
                    else
                    {
                        // A different target, or any save with PDF settings, goes through SaveAs
                        // with a type chosen from the file extension.
                        saveWorkerSaveAs(i_saveArgs, ref takeOverSaveResult);
                    }

                    // 終了中の場合、保存中ウィンドウを非表示にする
                    if (m_commonStatusViewModel.IsEnding)
                    {
                        // While the editor is closing, the dialog is hidden so it does not stay
                        // visible during shutdown.
                        CDtSaveExecutorHelper.HideWorkingDialog(i_saveArgs.SavingDialog);
                    }

                    // 保存成功時、DMSへのアップロードを行う
                    bool uploadSuccess = true;
                    // DMS upload is tried only after a successful local save.
                    if (i_saveArgs.Result == DtBackgroundWorkerResult.Success)
                    {
                        uploadSuccess = updateDMSFileDataOnSaved(i_saveArgs);
                    }

                    if (!uploadSuccess)
                    {
                        // アップロード失敗
                        i_saveArgs.Result = DtBackgroundWorkerResult.Fail;
                        // FailureUpload lets reflectSaveReseult tell a failed upload apart from a
                        // failed local save.
                        i_saveArgs.FailureUpload = true;

                        // ドキュメント名を元に戻す
                        m_DocumentModelFacade.SetDocumentName(fileName);
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from the save or upload are logged and kept so they can be
                    // reported below in one place.
                    CDtDefines.Logger.LogErrorException(e);
                    exception = e;
                }

                if (exception != null)
                {
                    if (i_saveArgs.IsShowMessage)
                    {
                        // With messages allowed the helper reports the error to the user;
                        // otherwise the exception and Fail are stored for the caller to read from
                        // saveArgs.
                        CDtSaveExecutorHelper.ShowMessageSaveException(i_saveArgs, exception);
                    }
                    else
                    {
                        i_saveArgs.Exception = exception;
                        i_saveArgs.Result = DtBackgroundWorkerResult.Fail;
                    }
                }
            }
            catch (Exception e)
            {
                // Catches exceptions thrown by the read-only and other-user checks, and handles
                // them the same way as errors from the save.
                CDtDefines.Logger.LogErrorException(e);
                if (i_saveArgs.IsShowMessage)
                {
                    CDtSaveExecutorHelper.ShowMessageSaveException(i_saveArgs, e);
                }
                else
                {
                    i_saveArgs.Exception = e;
                    i_saveArgs.Result = DtBackgroundWorkerResult.Fail;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtSaveExecutor." + CIwLogger.GetMethodName("saveCore"), null);
            }
        }

        /// <summary>
        /// 保存処理
        /// </summary>
        /// <param name="saveArgs">引数</param>
        /// <param name="takeOverSaveResult">TakeOverSave処理結果</param>
        private void saveWorkerSave(CDtSaveArgs saveArgs, ref bool takeOverSaveResult)
        {
            // Without a takeover handler the model saves directly and the result is Success.
            if (saveArgs.TakeOverSaveEventHandler == null)
            {
                m_DocumentModelFacade.Save();
                saveArgs.Result = DtBackgroundWorkerResult.Success;
                return;
            }

            // The handler gets the saving dialog so it can show its own UI over it; a false return
            // marks the save as failed.
            takeOverSaveResult = saveArgs.TakeOverSaveEventHandler(saveArgs.SavingDialog);
            if (!takeOverSaveResult)
            {
                CDtDefines.Logger.LogError("Failed TakeOverSaveResult");
                saveArgs.Result = DtBackgroundWorkerResult.Fail;
                return;
            }
            saveArgs.Result = DtBackgroundWorkerResult.Success;
        }

        /// <summary>
        /// 名前を付けて保存処理
        /// </summary>
        /// <param name="saveArgs">引数</param>
        /// <param name="takeOverSaveResult">TakeOverSaveAs処理結果</param>
        private void saveWorkerSaveAs(CDtSaveArgs saveArgs, ref bool takeOverSaveResult)
        {
            CDtSaveSettings saveSettings = null;
            DtDocumentType saveType = DtDocumentType.None;

            // Only the .iwb extension selects the Iwb type; every other extension is saved as Pdf,
            // for example "x.pdf" or "x.dat".
            if (CDtExtensions.IsMatchExtension(saveArgs.FilePath, ".iwb"))
            {
                saveType = DtDocumentType.Iwb;
            }
            else
            {
                saveType = DtDocumentType.Pdf;

                // PDF creation settings are converted only when the save-as dialog supplied them;
                // otherwise saveSettings stays null.
                if (saveArgs.PDFSettingData != null)
                {
                    saveSettings = new CDtSaveSettings();
                    saveSettings.PdfCreationSettings = CDtToModelSettingConverter.ToPdfCreationSettings(saveArgs.PDFSettingData);
                }
            }

            if (saveArgs.TakeOverSaveAsEventHandler == null)
            {
                // Saves directly through the facade with the chosen path, type and settings, and
                // marks Success.
                m_DocumentModelFacade.SaveAs(saveArgs.FilePath, saveType, saveSettings);
                saveArgs.Result = DtBackgroundWorkerResult.Success;
                return;
            }

            // The takeover handler receives the same path, type and settings the facade would have
            // used.
            takeOverSaveResult = saveArgs.TakeOverSaveAsEventHandler(saveArgs.SavingDialog, saveArgs.FilePath, saveType, saveSettings);
            if (!takeOverSaveResult)
            {
                CDtDefines.Logger.LogError("Failed TakeOverSaveAsResult");
                saveArgs.Result = DtBackgroundWorkerResult.Fail;
                return;
            }
            saveArgs.Result = DtBackgroundWorkerResult.Success;
        }

        /// <summary>
        /// DMS上の保存処理とDMSAccessDataの更新を行う
        /// </summary>
        /// <param name="saveArgs">引数</param>
        /// <returns>Dms情報が更新できたか（DMS上に置くことが成功したか）</returns>
        private bool updateDMSFileDataOnSaved(CDtSaveArgs saveArgs)
        {
            bool dmsUploadResult = true;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", saveArgs);

                // NeedToUpload is set whenever DMS access data exists, even when there is no
                // upload executor.
                if (saveArgs.DMSAccessData != null)
                {
                    saveArgs.DMSAccessData.NeedToUpload = true;
                }

                if (saveArgs.DMSFileUploadExecutor != null)
                {
                    //  保存先がDMSのときのみアップロードを行う。
                    dmsUploadResult = saveArgs.DMSFileUploadExecutor.Upload(saveArgs);
                }

                // 名前を付けて保存でDMSファイルアップロード失敗時は、
                // T4ファイルプロセッサをエディタ終了時まで保持しておく。
                if (!dmsUploadResult && saveArgs.IsSaveAs)
                {
                    // 失敗を反映
                    onFailedUploadSaveAs(saveArgs.DMSAccessData);
                }

                // The file lock and file information are updated only after a successful save-as
                // upload.
                updateDMSFileDataOnSavedSaveAs(saveArgs, dmsUploadResult);

                // The caller treats false as a failed save and restores the document name.
                return dmsUploadResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", dmsUploadResult);
            }
        }

        /// <summary>
        /// DMSアップロード失敗したファイルを保持するために失敗を反映する
        /// </summary>
        /// <param name="dmsAccessData">DMSAccessData</param>
        private void onFailedUploadSaveAs(CDtDMSAccessData dmsAccessData)
        {
            // With no processor, nothing is kept and any previously kept one stays as it is.
            CDtT4FileProcessor t4FileProcessor = dmsAccessData?.T4FileProcessor;

            if (t4FileProcessor != null)
            {
                // 以前に保持していたものは破棄する
                if (m_FailedUploadT4FileProcessor != null)
                {
                    // Only one failed-upload processor is kept: the old one is disposed before the
                    // new one takes its place.
                    m_FailedUploadT4FileProcessor.Dispose();
                    m_FailedUploadT4FileProcessor = null;
                }

                m_FailedUploadT4FileProcessor = t4FileProcessor;
            }
        }

        /// <summary>
        /// 名前を付けて保存でアップロードが成功した場合、ファイルアクセス制御を終了し、ファイル情報を更新する
        /// </summary>
        /// <param name="saveArgs">引数</param>
        /// <param name="uploadSuccess">アップロードが成功したか、失敗したか</param>
        private void updateDMSFileDataOnSavedSaveAs(CDtSaveArgs saveArgs, bool uploadSuccess)
        {
            // An overwrite leaves the file lock and file information as they are.
            if (saveArgs.IsSaveAs)
            {
                if (uploadSuccess)
                {
                    // ファイルアクセス制御終了
                    m_EndFileLockControlCallback();

                    // 名前を付けて保存後の更新処理
                    CDtPrevEditDMSFileDataFinalizer.Finalize(saveArgs, m_commonStatusViewModel);
                }
            }
        }

        /// <summary>
        /// 保存完了後処理
        /// </summary>
        /// <param name="i_saveResult">保存結果</param>
        /// <param name="i_isShowMessage">メッセージ表示を許可するかどうか</param>
        private void saveComplete(CDtSaveResult i_saveResult, bool i_isShowMessage)
        {
            // キャンセルした場合は以下の処理を行わない
            if (!i_saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Cancel))
            {
                // The undo/redo history is cleared after any save that was not cancelled, whether
                // it succeeded or failed.
                m_undoRedoManager.ClearBuffer();
                // 保存に成功した。
                if (i_saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Success))
                {
                    // If the PDF-information message was shown during this save trigger, the save
                    // is recorded so that later edits set the flag used by SaveForClose.
                    if (m_calledShowMsgPdfSaveHasIwbInfo)
                    {
                        // "PDF保存情報メッセージ"後に保存した
                        m_SavedAfterShowMsgPdfSaveHasIwbInfo = true;
                    }

                    // ToList copies the mode list before each mode is told the save has finished.
                    m_commonStatusViewModel.ModeManager.EditModeList.ToList().ForEach(eachEditMode =>
                    {
                        eachEditMode.SaveFinished();
                    });


                    // SaveManagerを更新
                    m_saveManager.OnSaved();

                    // CommonStatusViewModel更新
                    m_commonStatusViewModel.OnSaved(i_saveResult);
                    // 一時ファイル保存でない場合はタイトル更新
                    if (!m_SavingTempFolder && m_setWindowTitle != null)
                    {
                        // Temporary saves skip the title update, so the window does not show the
                        // temp file.
                        m_setWindowTitle();
                    }



                    // 保存完了を通知
                    if (m_fileSaved != null)
                    {
                        // The callback given to the constructor receives the full result,
                        // including the saved file information.
                        m_fileSaved(i_saveResult);
                    }

                    // The facade reports whether the model holds test-edited content and which
                    // type was saved; together they decide whether the warning below applies.
                    bool isTestEdited;
                    DtDocumentType documentType;
                    // 保存したモデルの情報を取得
                    m_DocumentModelFacade.GetSavedModelInformation(out isTestEdited, out documentType);




                    // Callers that turn messages off, such as ManuscriptPDFSaveSync, never see
                    // this warning.
                    if (i_isShowMessage)
                    {
                        // "iWBとして他の形式に出力できない情報"のO.アーキテクチャ指定保存が失敗したか
                        if (isTestEdited && documentType == DtDocumentType.Iwb && !m_showedFailedToSetOpenedFileAsIwbOriginalDocument)
                        {
                            // The warning is shown at most once for the executor's lifetime,
                            // because the flag below is never cleared in this class.
                            CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0160");
                            m_showedFailedToSetOpenedFileAsIwbOriginalDocument = true;
                        }
                    }
                }
                else if (i_saveResult.SaveFileResult.HasFlag(DtSaveFileResult.Failure))
                {
                    // 保存失敗時もCommonStatusViewModelへ結果を反映する
                    m_commonStatusViewModel.OnSaved(i_saveResult);
                }
            }

            // 共通属性
            // 保存処理で別のwindow（ダイアログ等）を作成、破棄するとフォーカスがうまく移動しなくなる
            // ※キーボード操作ができない。オブジェクトの選択や編集、表示切替の画面操作ができない。
            // そのため保存処理のあとにフォーカスの移動が保証できるペインにフォーカスを設定する。
            if (DtPane.WorkPane.Equals(m_commonStatusViewModel.CurrentFocusedPane))
            {
                //Aurora側から送られてくるイベントで作業ペインにフォーカスが移動する場合があるので、
                //フォーカス判定を行ってから設定する。
                if (!CDtUIUtility.IsKeyboardFocusWithinDesignatedPane(DtPane.WorkPane))
                {
                    // Focus moves to the work pane only when it is the chosen pane and does not
                    // already hold keyboard focus, so focus that arrived through an external event
                    // is not reset.
                    CDtUIUtility.SetFocusPane(DtPane.WorkPane);
                }
            }
            // 保存前チェック判定フラグのクリア
            m_calledShowMsgPdfSaveHasIwbInfo = false;

            // The message flag was just cleared, so the next save trigger may show the
            // PDF-information message again; the null-conditional keeps logging safe when the
            // result is null.
            CDtDefines.Logger.LogCommand("CDtSaveExecutor." + CIwLogger.GetMethodName("saveComplete"), "SaveResult={0}", i_saveResult?.SaveFileResult);
        }




        /// <summary>
        /// Dispose処理(本メソッドを呼び出すことでインスタンス解放が保証される)
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // The public method calls the virtual Dispose(true) so subclasses can add their
                // own cleanup.
                Dispose(true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Dispose処理の実態
        /// </summary>
        /// <param name="disposing">disposingフラグ</param>
        protected virtual void Dispose(bool disposing)
        {   // CA1063:Dispose methods should meet the following conditions:
            //マネージおよびアンマネージ リソースを解放します。
            if (disposing)
            {
                // マネージリソースの開放
                m_commonStatusViewModel = null;
                // Clearing these references drops the callbacks and shared managers; calling save
                // methods after Dispose would then fail on these fields.
                m_saveManager = null;
                m_fileSaved = null;
                m_setWindowTitle = null;

                if (m_FailedUploadT4FileProcessor != null)
                {
                    // The kept failed-upload processor is disposed here, so it lasts until the
                    // editor disposes this executor.
                    m_FailedUploadT4FileProcessor.Dispose();
                    m_FailedUploadT4FileProcessor = null;
                }

                // The file-lock callback is cleared last; the facade and the undo/redo manager are
                // not touched here.
                m_EndFileLockControlCallback = null;
            }
        }




        /// <summary>
        /// オブジェクトの文字列表現を取得します。本メソッドはデバッグ用です。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // object.ToString returns the full type name, so this yields "Base:" followed by that
            // name.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0}", base.ToString());
        }
    }
}
