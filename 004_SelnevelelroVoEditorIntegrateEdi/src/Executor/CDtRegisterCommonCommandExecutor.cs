/*
 * Builds the ICommand objects for the editor's file, edit, search, output, Bates, annotation,
 * zoom, help and full-screen functions, and wires each one to a per-area executor or to a private
 * handler in this class. The constructor creates the executors from one shared CDtEditorParameter,
 * in an order that lets later executors receive earlier ones. Most command properties build their
 * relay command on first read and cache it. Undo, redo and paste run inline: undo and redo apply
 * the step through the undo manager, sync the view models, reverse the step if that sync fails,
 * and raise CDtStatusInconsistentException when the reversal also fails. Dispose releases the
 * output, save and OuterOutputIcon executors.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// コマンドを実行するクラス.
    /// </summary>
    /// <remarks>
    /// <ul>
    /// <li>コマンドの実行メソッド及びコマンドの実行可否メソッドのみを保持する。</li>
    /// <li>メソッド名が変わると以下のファイルも変更が必要</li>
    ///     <ul>
    ///     <li>ステートマシンファイル (DtEditor.sctx or DtEditor.sct)</li>
    ///     <li>リボンファイル (DtRibbon.xaml)</li>
    ///     </ul>
    /// <li>コンストラクタで作成し、破棄はさせないこと。</li>
    /// </ul>
    /// </remarks>
    internal class CDtRegisterCommonCommandExecutor : IDisposable
    {
        #region members...

        /// <summary>
        /// Set to true in the finally block of Dispose(bool), so a later Dispose call skips the
        /// release steps even if the first attempt threw partway through.
        /// </summary>
        private bool m_disposed;

        /// <summary>Editor plugin parameter</summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>CDtOpenCreateCmdExecutorクラスのインスタンス</summary>
        private CDtOpenCreateCmdExecutor m_OpenCreateCmdExecutor;

        /// <summary>CDtSearchCommandExecutorクラスのインスタンス</summary>
        private CDtSearchCommandExecutor m_SearchExecutor;

        /// <summary>CDtHelpCommandExecutorクラスのインスタンス</summary>
        private CDtHelpCommandExecutor m_HelpExecutor;

        /// <summary>CDtOuterOutputIconExecutorクラスのインスタンス</summary>
        private CDtOuterOutputIconExecutor m_OuterOutputIconExecutor;

        /// <summary>CDtFullScreenExecutorクラスのインスタンス</summary>
        private CDtFullScreenCommandExecutor m_FullScreenExecutor;

        /// <summary>ファイル保存コマンドの実装クラスのインスタンス</summary>
        private CDtSaveExecutor _saveExecutor;

        /// <summary>閉じるコマンドの実装クラスのインスタンス</summary>
        private CDtCloseExecutor _closeExecutor;

        /// <summary>印刷・出力コマンドの実装クラスのインスタンス</summary>
        private CDtOutputExecutor m_outputExecutor;

        /// <summary>ファイル保存コマンドのインスタンス</summary>
        private CDtEditDocumentRelayCommand _fileSaveCommand;

        /// <summary>名前を付けて保存コマンドのインスタンス</summary>
        private CDtEditDocumentRelayCommand _fileSaveAsCommand;

        /// <summary>閉じるコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _windowCloseCommand;

        /// <summary>元に戻すコマンドのインスタンス</summary>
        private CDtUndoRedoRelayCommand m_UndoExecuteCommand;

        /// <summary>やり直しコマンドのインスタンス</summary>
        private CDtUndoRedoRelayCommand m_RedoExecuteCommand;

        /// <summary>貼り付けコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand m_pasteCommand;

        /// <summary>検索ウインドウ開くコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _findCommand;

        /// <summary>前を検索コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _searchPreviousCommand;

        /// <summary>次を検索コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _searchNextCommand;

        /// <summary>印刷コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _printCommand;

        /// <summary>PDFのエクスポートコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _pdfExportCommand;

        /// <summary>単一画像形式のエクスポートコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _imageExportCommand;

        /// <summary>Wordのエクスポートコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _wordExportCommand;

        /// <summary>Excelのエクスポートコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _excelExportCommand;

        /// <summary>暗号化解除コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _removeEncryptionCommand;

        /// <summary>Batesの連番付与コマンド</summary>
        private ICommand _addBatesNumberCommand;

        /// <summary>Batesの削除コマンド</summary>
        private ICommand _deleteBatesNumberCommand;

        /// <summary>PDFの注釈表示コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _displayAnnotationCommand;

        /// <summary>バージョン情報コマンドViewModel</summary>
        private CDtVersionInformationCommand _verInfoCmd;

        /// <summary>バージョン情報コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _versionInformationCommand;

        ///<summary>設定コマンドViewModel</summary>
        private CDtSystemSettingCommand _sysSetCmd;

        /// <summary>システム設定コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _systemSettingCommand;

        /// <summary>ズーム率変更コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _customZoomCommand;

        /// <summary>独自しおり追加コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _createOuterOutputIconCommand;

        /// <summary>独自しおり編集コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _editOuterOutputIconCommand;

        /// <summary>独自しおり色編集コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _editOuterOutputIconColorCommand;

        /// <summary>独自しおり削除コマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _removeOuterOutputIconCommand;

        /// <summary>独自しおりコマンドのインスタンス</summary>
        private CDtIntegrateRelayCommand _OuterOutputIconCommand;

        /// <summary>フォーカス全画面(先頭)コマンド</summary>
        private CDtIntegrateRelayCommand _fullScreenBeginningCommand;

        /// <summary>フォーカス全画面(表示ページ)コマンド</summary>
        private CDtIntegrateRelayCommand _fullScreenCurrentCommand;

        #endregion        

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtRegisterCommonCommandExecutor" /> class.
        /// </summary>
        /// <param name="editorParameter">The editor parameter.</param>
        /// <param name="fileSavedCallback">最終保存後コールバック</param>
        /// <param name="closedCallback">閉じるコールバック</param>
        /// <param name="endFileLockControlCallback">ファイルロック制御終了コールバック</param>
        /// <param name="setWindowTitle">ウィンドウタイトル設定</param>
        /// <param name="saveSettingFileAction">setting.xml file save action</param>
        /// <param name="startupModeKey">The key of the startupMode.</param>
        /// <param name="i_requestCreateWindowCallback">ウィンドウ作成要求コールバック</param>
        /// <param name="i_defaultFaxAddressFilePath">Path to default fax address file path.</param>
        /// <param name="faxAddressFilePath">ユーザーが選択できるファックス宛先リストのパス</param>
        internal CDtRegisterCommonCommandExecutor(CDtEditorParameter editorParameter, OnSaved fileSavedCallback, OnClosed closedCallback, EndFileLockControlCallback endFileLockControlCallback, Action setWindowTitle, Action saveSettingFileAction, string startupModeKey, RequestCreateWindowCallback i_requestCreateWindowCallback, string i_defaultFaxAddressFilePath, string faxAddressFilePath)
        {
            // Kept for the lazy command getters and handlers below, which reach
            // CommonStatusViewModel, UndoRedoManager, SaveManager and the utilities through this
            // one shared parameter object.
            m_editorParameter = editorParameter;

            // The save executor must exist before the close and OuterOutputIcon executors. The
            // close path saves through save(), which calls into _saveExecutor, and the
            // OuterOutputIcon executor receives _saveExecutor directly.
            _saveExecutor = new CDtSaveExecutor(editorParameter, fileSavedCallback, setWindowTitle, endFileLockControlCallback);
            // save is passed as a method group, so the close executor calls back into this class
            // when closing; save reads FileSaveCommand, which is built lazily on that first call.
            _closeExecutor = new CDtCloseExecutor(editorParameter, closedCallback, save, saveSettingFileAction, endFileLockControlCallback);
            // Publishes the save executor's take-over flows on the shared parameter, so other code
            // holding editorParameter starts save and save-as through this same executor instance.
            editorParameter.TakeOverSaveExecuteFlow = this._saveExecutor.TakeOverSaveExecuteFlow;
            editorParameter.TakeOverSaveAsExecuteFlow = this._saveExecutor.TakeOverSaveAsExecuteFlow;

            // The open/create executor receives only the startup mode key, the status view model
            // and the window-creation callback; it backs the New, Open and beginners-manual
            // commands below.
            m_OpenCreateCmdExecutor = new CDtOpenCreateCmdExecutor(startupModeKey, editorParameter.CommonStatusViewModel, i_requestCreateWindowCallback);

            // The two fax address file paths go only to the output executor, which backs the print
            // and export commands.
            m_outputExecutor = new CDtOutputExecutor(editorParameter, i_defaultFaxAddressFilePath, faxAddressFilePath);

            //イベント登録など各クラスの初期化
            m_SearchExecutor = new CDtSearchCommandExecutor(editorParameter);
            // The search, help and full-screen executors get only the shared parameter; each later
            // property that reads them relies on them being set here.
            m_HelpExecutor = new CDtHelpCommandExecutor(editorParameter);
            m_OuterOutputIconExecutor = new CDtOuterOutputIconExecutor(editorParameter, endFileLockControlCallback, _saveExecutor, this.CloseExecutor);
            m_FullScreenExecutor = new CDtFullScreenCommandExecutor(editorParameter);
        }

        #region IDisposable
        /// <summary>
        /// リソースの解放(無駄な初期化をしない為の修正)
        /// </summary>
        public void Dispose()
        {
            // Runs the release logic once, then tells the GC not to finalize this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースの解放(標準的な手段)
        /// </summary>
        /// <param name="i_disposeManaged">ディスポーズを行うか否か</param>
        private void Dispose(bool i_disposeManaged)
        {
            try
            {
                // Release depends only on m_disposed; the i_disposeManaged argument does not
                // change which steps run.
                if (!this.m_disposed)
                {
                    CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // Each of the three executors is disposed and its field set to null. The other
                    // executors and the cached commands are left as they are.
                    if (this.m_outputExecutor != null)
                    {
                        this.m_outputExecutor.Dispose();
                        this.m_outputExecutor = null;
                    }
                    if (this._saveExecutor != null)
                    {
                        this._saveExecutor.Dispose();
                        this._saveExecutor = null;
                    }
                    if (this.m_OuterOutputIconExecutor != null)
                    {
                        this.m_OuterOutputIconExecutor.Dispose();
                        this.m_OuterOutputIconExecutor = null;
                    }
                }
            }
            finally
            {
                // Because this runs in finally, the object counts as disposed even when one of the
                // executor Dispose calls throws, and the end-of-function log line is always
                // written.
                this.m_disposed = true;
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// 新規作成実行クラスの取得
        /// </summary>
        internal CDtOpenCreateCmdExecutor OpenCreateCmdExecutor
        {
            // Returns the executor created in the constructor; it is never replaced, so callers
            // may hold on to it.
            get { return this.m_OpenCreateCmdExecutor; }
        }

        /// <summary>
        /// 閉じる実行クラスの取得
        /// </summary>
        internal CDtCloseExecutor CloseExecutor
        {
            // Also read by the constructor when building the OuterOutputIcon executor, and by
            // WindowCloseCommand for its handlers.
            get { return this._closeExecutor; }
        }

        /// <summary>
        /// 新規作成コマンドの取得
        /// </summary>
        internal ICommand NewExecuteCommand
        {
            // Delegates to the open/create executor on every read; this class caches nothing for
            // New.
            get { return this.m_OpenCreateCmdExecutor.NewExecuteCommand; }
        }
        /// <summary>
        /// 開くコマンドの取得
        /// </summary>
        /// <value>The open execute command.</value>
        internal ICommand OpenExecuteCommand
        {
            get
            {
                // Chosen on each read, not cached. Standard edition returns the cabinet open
                // command, any other edition the file-system open command, so a change to
                // IsStandardEdition changes what later reads get.
                if (this.m_editorParameter.CommonStatusViewModel.IsStandardEdition)
                {
                    return this.m_OpenCreateCmdExecutor.OpenCabinetExecuteCommand;
                }
                else
                {
                    return this.m_OpenCreateCmdExecutor.OpenFileSystemExecuteCommand;
                }
            }
        }
        /// <summary>
        /// 開く(キャビネット)コマンドの取得
        /// </summary>
        internal ICommand OpenCabinetExecuteCommand
        {
            get { return this.m_OpenCreateCmdExecutor.OpenCabinetExecuteCommand; }
        }
        /// <summary>
        /// 開く(ファイルシステム)コマンドの取得
        /// </summary>
        internal ICommand OpenFileSystemExecuteCommand
        {
            get { return this.m_OpenCreateCmdExecutor.OpenFileSystemExecuteCommand; }
        }
        /// <summary>
        /// 最近開いたファイルを開くコマンドの取得
        /// </summary>
        internal ICommand OpenRecentlyOpenedFileExecuteCommand
        {
            get { return this.m_OpenCreateCmdExecutor.OpenRecentlyOpenedFileExecuteCommand; }
        }
        /// <summary>
        /// 保存コマンドの取得
        /// </summary>
        internal ICommand FileSaveCommand
        {
            get
            {
                // Built on first read and cached, so bindings and the close-time save() share one
                // instance. The reference scope and the FixEditing and CanUpdateView flags are
                // passed through to CDtEditDocumentRelayCommand.
                if (this._fileSaveCommand == null)
                {
                    this._fileSaveCommand = new CDtEditDocumentRelayCommand(this._saveExecutor.FileSaveExecute, this._saveExecutor.FileSaveCanExecute, this.m_editorParameter.CommonStatusViewModel, DtCanExecuteReferenceScope.WithoutModeStatus, DtEditRelayCommandFunction.FixEditing | DtEditRelayCommandFunction.CanUpdateView);
                }
                return this._fileSaveCommand;
            }
        }

        /// <summary>
        /// 名前を付けて保存コマンドの取得
        /// </summary>
        internal ICommand FileSaveAsCommand
        {
            get
            {
                if (this._fileSaveAsCommand == null)
                {
                    // Same construction as FileSaveCommand, but with the save executor's save-as
                    // execute and can-execute methods.
                    this._fileSaveAsCommand = new CDtEditDocumentRelayCommand(this._saveExecutor.FileSaveAsExecute, this._saveExecutor.FileSaveAsCanExecute, this.m_editorParameter.CommonStatusViewModel, DtCanExecuteReferenceScope.WithoutModeStatus, DtEditRelayCommandFunction.FixEditing | DtEditRelayCommandFunction.CanUpdateView);
                }
                return this._fileSaveAsCommand;
            }
        }

        /// <summary>
        /// close時の保存処理
        /// </summary>
        /// <returns>正常に保存できたかの判定</returns>
        private bool save()
        {
            // Handed to CDtCloseExecutor in the constructor. It returns false without saving when
            // the save command cannot execute; otherwise it returns the result of SaveForClose.
            bool ret = false;
            // Uses the cached FileSaveCommand, creating it if needed, so close-time saving follows
            // the same executability test as that command.
            if (this.FileSaveCommand.CanExecute(null))
            {
                ret = this._saveExecutor.SaveForClose();
            }
            return ret;
        }

        /// <summary>
        /// 閉じるコマンドの取得
        /// </summary>
        /// <value>Close execute command.</value>
        internal ICommand WindowCloseCommand
        {
            get
            {
                if (this._windowCloseCommand == null)
                {
                    // Uses the close executor's handlers; the trailing false is passed through to
                    // CDtIntegrateRelayCommand unchanged.
                    _windowCloseCommand = new CDtIntegrateRelayCommand(
                        CloseExecutor.windowCloseExecute,
                        CloseExecutor.windowCloseCanExecute,
                        this.m_editorParameter.CommonStatusViewModel,
                        false);
                }
                return this._windowCloseCommand;
            }
        }

        /// <summary>
        /// 元に戻すコマンドの取得
        /// </summary>
        internal ICommand UndoExecuteCommand
        {
            get
            {
                if (this.m_UndoExecuteCommand == null)
                {
                    // Wrapped in CDtUndoRedoRelayCommand, so UndoingRedoing on the status view
                    // model stays true for the whole run of UndoExecute.
                    this.m_UndoExecuteCommand = new CDtUndoRedoRelayCommand(this.UndoExecute, this.CanUndoExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this.m_UndoExecuteCommand;
            }
        }
        /// <summary>
        /// 元に戻すコマンドの実行処理
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private void UndoExecute(object parameter)
        {

            // 例外が発生する病態になった場合は、再掃画・デリバリーのイメージ回転・ズーム変更・クロップを抑止
            bool isStopViewUpdate = false;
            // Holds the object returned by DisablePagePropertyChanged. Every exit path must
            // dispose it, and the catch and finally blocks below do so.
            CDtPagePropertyChangedDisabled disabled = null;
            CDtUndoRedoCommandResult result = null;
            // Recorded before Undo, so the finally block can compare the earlier page count with
            // the result's OldCurrentPageIndex.
            int oldCount = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Peeks at the command about to be undone. Only a CDtUndoRedoCommand can request
                // held-back view updates; any other type, or no command at all, leaves
                // isStopViewUpdate false.
                var undoRedocommand = this.m_editorParameter.UndoRedoManager.GetUndoCommand() as CDtUndoRedoCommand;
                if (undoRedocommand != null)
                {
                    isStopViewUpdate = undoRedocommand.IsStopViewUpdate;
                }
                // Suppression starts before Undo, so page property changes raised by the undo and
                // by the view-model sync are held until disabled is disposed.
                if (isStopViewUpdate)
                {
                    disabled = this.m_editorParameter.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged();
                }
                // Undo前のページ数を取得
                oldCount = this.m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages.Count;
                // The model is undone first and the view models are synced afterwards. A failure
                // in the sync therefore leaves the model already undone, and restoreUndo below
                // reverses it.
                result = this.m_editorParameter.UndoRedoManager.Undo();
                // Only the view-model sync is guarded here. An exception from Undo itself goes
                // straight to the outer catch, which reports it without attempting a redo.
                try
                {
                    this.undoRedoViewModelUpdate(result, true, disabled);
                }
                catch (Exception e)
                {
                    // Suppression is lifted before recovery, so restoreUndo starts its own
                    // suppression object instead of sharing this one.
                    if (isStopViewUpdate && disabled != null)
                    {
                        disabled.Dispose();
                        disabled = null;
                    }
                    // An inconsistency raised by a nested step is passed up unchanged instead of
                    // being reported as an ordinary undo error.
                    if (e is CDtStatusInconsistentException)
                    {
                        throw;
                    }
                    // The code shown with MG_ITE_0073 is derived from the exception together with
                    // DtErrorCode.UndoError.
                    string errorCode = CDtDefines.GetCommonErrorCode(e, DtErrorCode.UndoError);
                    CDtDefines.Logger.LogErrorException(e);
                    try
                    {
                        // Recovery redoes the step just undone so that the model and the view
                        // models agree again. The message is shown only after that recovery
                        // succeeds.
                        this.restoreUndo(isStopViewUpdate);
                        Common.CDtMessageBox.ShowMessageBox("MG_ITE_0073", errorCode);
                    }
                    catch (Exception re)
                    {
                        CDtDefines.Logger.LogErrorException(re);
                        // The outer catch rethrows this unchanged, so the caller receives a
                        // CDtStatusInconsistentException that wraps the recovery failure.
                        throw new CDtStatusInconsistentException("Undoでリカバリできない例外が発生しました", re);
                    }
                }
            }
            catch (Exception e)
            {
                // Any other exception, such as one thrown by Undo itself, ends here: it is dumped,
                // reported with MG_ITE_0073, and the method returns normally.
                if (e is CDtStatusInconsistentException)
                {
                    throw;
                }
                string errorCode = CDtDefines.GetCommonErrorCode(e, DtErrorCode.UndoError);
                CDtUnHandledExceptionManager.DumpUnhandledException(e);
                Common.CDtMessageBox.ShowMessageBox("MG_ITE_0073", errorCode);
            }
            finally
            {
                // disabled is non-null here only when no catch has already disposed it, so
                // suppression is released exactly once on each path.
                if (disabled != null)
                {
                    disabled.Dispose();
                    disabled = null;
                }
                // Undo後にページ数が減っており、ページ削除時点の現在ページ以前にカレントがあった場合は、サムネイル一括更新
                // 減ったページ数分、現在ページ以降のサムネイルが表示中のサムネイルと整合をとれない為
                // ページ削除はリストが取れない可能性からもっとも確実な全更新にする。
                var delete = result as CDtUndoRedoEditResult;
                // Example: if a page-delete undo reports OldCurrentPageIndex 7 and the document
                // had 5 pages before the undo, 5 < 7 holds and every thumbnail is refreshed; with
                // OldCurrentPageIndex 3 nothing is refreshed. A null or non-edit result makes
                // delete null and skips the refresh.
                if (delete?.CommandKind as DtCommandKind? == DtCommandKind.PageDelete
                    && oldCount < delete.OldCurrentPageIndex)
                {
                    // When ManuscriptWorkPaneViewModel is null, the null-conditional call skips
                    // the refresh.
                    this.m_editorParameter.CommonStatusViewModel.ManuscriptWorkPaneViewModel?.UpdateAllPages();
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Undo失敗時の再実行
        /// </summary>
        /// <param name="isStopViewUpdate">再掃画と後続の同時処理抑止の要否</param>
        private void restoreUndo(bool isStopViewUpdate)
        {
            // Undoes a failed undo: Redo reapplies the step that UndoExecute just undid, and the
            // view models are then synced in the redo direction (isUndo false).
            CDtPagePropertyChangedDisabled disabled = null;
            try
            {
                CDtUndoRedoCommandResult result = null;
                // Suppression follows the same rule as the failed undo, because the caller
                // disposed its own suppression object before calling here.
                if (isStopViewUpdate)
                {
                    disabled = this.m_editorParameter.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged();
                }
                // Redo returns the result that drives the sync on the next line.
                result = this.m_editorParameter.UndoRedoManager.Redo();
                this.undoRedoViewModelUpdate(result, false, disabled);
            }
            finally
            {
                // Only the suppression is released here. Exceptions propagate to UndoExecute,
                // which wraps them in CDtStatusInconsistentException.
                if (disabled != null)
                {
                    disabled.Dispose();
                }
            }

        }
        /// <summary>
        /// 元に戻すコマンドの実行可否判定処理
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行可能かどうかの判定</returns>
        private bool CanUndoExecute(object parameter)
        {
            // True only when the manager has a step to undo, the current editing mode does not
            // disable UndoRedo, and that mode's CanEdit returns true; once ret is false, && skips
            // the later checks.
            bool ret = false;
            //コマンド実行ができるか
            if (this.m_editorParameter.UndoRedoManager.CanUndo)
            {
                ret = true;
            }

            //機能が出来るか判定(Undo/Redo)
            if (ret && this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.UndoRedo))
            {
                ret = false;
            }

            if (ret && (!this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.CanEdit()))
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// やり直しコマンドの取得
        /// </summary>
        public ICommand RedoExecuteCommand
        {
            get
            {
                if (this.m_RedoExecuteCommand == null)
                {
                    // Same wrapper as undo, so UndoingRedoing is true while RedoExecute runs.
                    this.m_RedoExecuteCommand = new CDtUndoRedoRelayCommand(this.RedoExecute, this.CanRedoExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this.m_RedoExecuteCommand;
            }
        }
        /// <summary>
        /// やり直しコマンドの実行処理
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private void RedoExecute(object parameter)
        {

            // 例外が発生する病態になった場合は、再掃画・デリバリーのイメージ回転・ズーム変更・クロップを抑止
            bool isStopViewUpdate = false;
            CDtPagePropertyChangedDisabled disabled = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Peeks at the command about to be redone, so the same per-command rule on
                // held-back view updates applies as for undo.
                var undoRedocommand = this.m_editorParameter.UndoRedoManager.GetRedoCommand() as CDtUndoRedoCommand;
                if (undoRedocommand != null)
                {
                    isStopViewUpdate = undoRedocommand.IsStopViewUpdate;
                }
                if (isStopViewUpdate)
                {
                    disabled = this.m_editorParameter.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged();
                }
                // The model is redone before the view models are synced; a sync failure is
                // reversed by restoreRedo below.
                CDtUndoRedoCommandResult result = this.m_editorParameter.UndoRedoManager.Redo();
                try
                {
                    this.undoRedoViewModelUpdate(result, false, disabled);
                }
                catch (Exception e)
                {
                    // Suppression is lifted before recovery, so restoreRedo starts its own.
                    if (isStopViewUpdate && disabled != null)
                    {
                        disabled.Dispose();
                        disabled = null;
                    }
                    if (e is CDtStatusInconsistentException)
                    {
                        throw;
                    }
                    try
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        string errorCode = CDtDefines.GetCommonErrorCode(e, DtErrorCode.RedoError);
                        // Recovery undoes the step just redone. MG_ITE_0074 is shown only after
                        // that recovery succeeds.
                        this.restoreRedo(isStopViewUpdate);
                        Common.CDtMessageBox.ShowMessageBox("MG_ITE_0074", errorCode);
                    }
                    catch (Exception re)
                    {
                        CDtDefines.Logger.LogErrorException(re);
                        // Rethrown unchanged by the outer catch, so the caller receives the
                        // wrapped recovery failure.
                        throw new CDtStatusInconsistentException("Undoでリカバリできない例外が発生しました", re);
                    }
                }
            }
            catch (Exception e)
            {
                // This outer catch disposes the suppression itself before reporting, so the
                // finally block below finds disabled null and skips it.
                if (disabled != null)
                {
                    disabled.Dispose();
                    disabled = null;
                }
                if (e is CDtStatusInconsistentException)
                {
                    throw;
                }
                // Errors from Redo itself, and other non-inconsistency failures, are dumped and
                // reported with MG_ITE_0074; the method then returns normally.
                string errorCode = CDtDefines.GetCommonErrorCode(e, DtErrorCode.RedoError);
                CDtUnHandledExceptionManager.DumpUnhandledException(e);
                Common.CDtMessageBox.ShowMessageBox("MG_ITE_0074", errorCode);
            }
            finally
            {
                if (disabled != null)
                {
                    disabled.Dispose();
                    disabled = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Redo失敗時の再実行
        /// </summary>
        /// <param name="isStopViewUpdate">再掃画と後続の同時処理抑止の要否</param>
        private void restoreRedo(bool isStopViewUpdate)
        {
            CDtPagePropertyChangedDisabled disabled = null;
            try
            {
                CDtUndoRedoCommandResult result = null;
                if (isStopViewUpdate)
                {
                    disabled = this.m_editorParameter.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged();
                }
                // Undo reverses the redo that just failed to sync, and the view models are then
                // synced in the undo direction (isUndo true).
                result = this.m_editorParameter.UndoRedoManager.Undo();
                this.undoRedoViewModelUpdate(result, true, disabled);
            }
            finally
            {
                // Exceptions propagate to RedoExecute, which wraps them in
                // CDtStatusInconsistentException.
                if (disabled != null)
                {
                    disabled.Dispose();
                }
            }
        }

        /// <summary>
        /// やり直しコマンドの実行可否判定処理
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行可能かどうかの判定</returns>
        private bool CanRedoExecute(object parameter)
        {
            // Same three checks as CanUndoExecute, with CanRedo in place of CanUndo.
            bool ret = false;
            //コマンド実行ができるか
            if (this.m_editorParameter.UndoRedoManager.CanRedo)
            {
                ret = true;
            }

            //機能が出来るか判定(Undo/Redo)
            if (ret && this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.UndoRedo))
            {
                ret = false;
            }

            if (ret && (!this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.CanEdit()))
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// UndoRedo実行時のViewModel更新
        /// </summary>
        /// <param name="result">実行結果</param>
        /// <param name="isUndo">undoならtrue/redoならfalse</param>
        /// <param name="i_pagePropertyChangedDisabled">ビューモデルの更新の抑止に関するオブジェクト</param>
        /// <remarks>
        /// このメソッドはコマンドごとではなく単にundo/redoの例外があれば
        /// Undo/Redoの境界で捕捉し実行する
        /// 
        /// 英語的にはUndo/Redoだが、ステートマシンなのでRedo/Undoの順になる
        /// </remarks>
        private void undoRedoViewModelUpdate(CDtUndoRedoCommandResult result, bool isUndo, CDtPagePropertyChangedDisabled i_pagePropertyChangedDisabled)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);

                bool handled = false;
                // A null or empty ModeKey means the result names no editing mode, so only the
                // generic updater below can act on it.
                if (!string.IsNullOrEmpty(result.ModeKey))
                {
                    //UndoRedo(抹消・選択・保護・矩形選択)
                    if ((isUndo && result.ReturnModeUndo) || (!isUndo && result.ReturnModeRedo))
                    {
                        // The mode changes through UiUtility only when the result asks for it in
                        // this direction (ReturnModeUndo or ReturnModeRedo) and the editor is not
                        // already in that mode.
                        if (!string.Equals(this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingModeKey, result.ModeKey))
                        {
                            this.m_editorParameter.UiUtility.ChangeMode(result.ModeKey);
                        }
                    }
                    // The mode named by the result updates the view models first, even when no
                    // mode switch happened, and reports through handled whether the generic update
                    // is still needed.
                    CDtEditingMode editMode = this.m_editorParameter.CommonStatusViewModel.ModeManager.GetEditMode(result.ModeKey);
                    editMode.UndoRedoVMUpdate(result, out handled, i_pagePropertyChangedDisabled);
                }
                // Fallback: only a CDtUndoRedoEditResult goes to
                // CDtCommandViewModelUpdaterManager. Any other result that the mode did not handle
                // gets no further view-model change here.
                if (!handled)
                {
                    if ((result as CDtUndoRedoEditResult) != null)
                    {
                        if (isUndo)
                        {
                            CDtCommandViewModelUpdaterManager.Undo(this.m_editorParameter.CommonStatusViewModel, result as CDtUndoRedoEditResult);
                        }
                        else
                        {
                            CDtCommandViewModelUpdaterManager.Redo(this.m_editorParameter.CommonStatusViewModel, result as CDtUndoRedoEditResult);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Relay command for undo and redo. It sets CommonStatusViewModel.UndoingRedoing to true
        /// while the handler runs and resets it in finally, so the flag is cleared even when the
        /// handler throws.
        /// </summary>
        private class CDtUndoRedoRelayCommand : CDtEditDocumentRelayCommand
        {
            internal CDtUndoRedoRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM)
                : base(execute, canExecute, commonStatusVM)
            { }

            public override void Execute(object parameter)
            {
                try
                {
                    CommonStatusViewModel.UndoingRedoing = true;
                    base.Execute(parameter);
                }
                finally
                {
                    CommonStatusViewModel.UndoingRedoing = false;

                }
            }
        }

        /// <summary>
        /// 貼り付けコマンドのインスタンスを取得します。
        /// </summary>
        public ICommand PasteCommand
        {
            get
            {
                if (this.m_pasteCommand == null)
                {
                    // Unlike the save commands, paste gets no reference scope or flag arguments.
                    this.m_pasteCommand = new CDtEditDocumentRelayCommand(pasteExecute, canPasteExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this.m_pasteCommand;
            }
        }

        /// <summary>
        /// 貼り付けコマンド実行時の処理を行います。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private void pasteExecute(object parameter)
        {
            var currentMode = this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode;
            // The parameter is expected to be a CDtTriggerActionCommandArgs; its CommandParameter
            // is what the editing mode is asked to paste.
            var args = parameter as CDtTriggerActionCommandArgs;
            var commandParam = args.CommandParameter;
            // 現在のモードで貼り付け可能ならモードの貼り付けを実行
            if (currentMode.CanPaste(commandParam))
            {
                // The current mode takes precedence. Page paste is tried only when the mode
                // declines the content.
                currentMode.Paste(commandParam);
            }
            // ページとして貼り付け
            else if (CDtCopyPastePageExcutor.CanPastePage(this.m_editorParameter.CommonStatusViewModel, this.m_editorParameter.Utility))
            {
                // Page paste runs only when CanPastePage allows it for the current document.
                this.pastePageExecute();
            }
        }
        /// <summary>
        /// ページ貼り付けコマンド実行時の処理を行います。
        /// </summary>
        private void pastePageExecute()
        {
            // isSaveForPaste records whether PastePage returned a command set, and isSaved whether
            // the view models were updated. Together they choose one ending: register for undo,
            // roll back, or report only.
            bool isSaveForPaste = true;
            CDtUndoRedoEditPageCommandSet editCommandSet = null;
            try
            {
                // An exception from PastePage is swallowed here. It leads only to the MG_ITE_0129
                // message below, with no rollback, since no command set exists.
                editCommandSet = CDtCopyPastePageExcutor.PastePage(this.m_editorParameter.CommonStatusViewModel, this.m_editorParameter.Utility);
            }
            catch (Exception)
            {
                isSaveForPaste = false;
            }
            bool isSaved = false;
            if (isSaveForPaste)
            {
                try
                {
                    // Syncs the view models with the change that PastePage already made to the
                    // document.
                    CDtCommandViewModelUpdaterManager.Do(this.m_editorParameter.CommonStatusViewModel,
                                                       editCommandSet.Result);
                    // When the paste invalidated signatures, the user is told with MG_ITE_0126,
                    // and the paste still counts as saved.
                    if (editCommandSet.Result.ChangeEventArgs.HasInvalidatedSignatures)
                    {
                        Common.CDtMessageBox.ShowMessageBox("MG_ITE_0126",   // 署名欄の情報を削除して貼り付けました。
                                                            Common.CDtMessageBox.FormatErrorCode("ITE", 39));
                    }
                    isSaved = true;
                }
                catch (Exception)
                {
                    // isSaved=false
                }
            }
            // Shown both when PastePage failed and when the view-model update failed.
            if (!isSaveForPaste || !isSaved)
            {
                Common.CDtMessageBox.ShowMessageBox("MG_ITE_0129",  // 変更内容を保存できませんでした。
                                                    Common.CDtMessageBox.FormatErrorCode("ITE", 39));
            }
            // The document changed but the view models did not, so the paste is undone through its
            // own command. If that undo also throws, the state is declared inconsistent.
            if (isSaveForPaste && !isSaved)
            {
                // Undo
                bool isRestored = true;
                try
                {
                    editCommandSet.command.Undo();
                }
                catch (Exception)
                {
                    isRestored = false;
                }
                if (!isRestored)
                {
                    throw new CDtStatusInconsistentException("ページ削除処理でリカバリできない例外が発生しました.", null);
                }
            }
            // Only a fully applied paste is added to the undo manager, so a rolled-back paste
            // never appears on the undo stack.
            if (isSaveForPaste && isSaved)
            {
                // Undo管理
                this.m_editorParameter.UndoRedoManager.AddCommand(editCommandSet.command);
            }
        }
        /// <summary>
        /// 貼り付けコマンド実行判定時の処理を行います。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行可能かどうかの判定</returns>
        private bool canPasteExecute(object parameter)
        {
            // Mirrors pasteExecute: true when the current mode can paste the trigger's
            // CommandParameter, otherwise the result of CanPastePage. The first if always runs
            // because ret starts false.
            bool ret = false;
            var currentMode = this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode;
            var args = parameter as CDtTriggerActionCommandArgs;
            var commandParam = args.CommandParameter;
            // 現在のモードで貼り付け可能
            if (!ret)
            {
                ret = currentMode.CanPaste(commandParam);
            }
            // ページとして貼り付け可能
            if (!ret)
            {
                ret = CDtCopyPastePageExcutor.CanPastePage(this.m_editorParameter.CommonStatusViewModel, this.m_editorParameter.Utility);
            }
            return ret;
        }

        /// <summary>
        /// 検索ウィンドウを開くコマンドのインスタンスを取得します。
        /// </summary>
        public ICommand FindCommand
        {
            get
            {
                if (this._findCommand == null)
                {
                    // All three search commands route to the single m_SearchExecutor built in the
                    // constructor.
                    this._findCommand = new CDtIntegrateRelayCommand(this.m_SearchExecutor.FindExecute, this.m_SearchExecutor.CanFindExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._findCommand;
            }
        }

        /// <summary>
        /// 前を検索コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand SearchPreviousCommand
        {
            get
            {
                if (this._searchPreviousCommand == null)
                {
                    this._searchPreviousCommand = new CDtIntegrateRelayCommand(this.m_SearchExecutor.SearchPreviousExecute, this.m_SearchExecutor.CanSearchPreviousExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._searchPreviousCommand;
            }
        }

        /// <summary>
        /// 次を検索コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand SearchNextCommand
        {
            get
            {
                if (this._searchNextCommand == null)
                {
                    this._searchNextCommand = new CDtIntegrateRelayCommand(this.m_SearchExecutor.SearchNextExecute, this.m_SearchExecutor.CanSearchNextExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._searchNextCommand;
            }
        }
        
        /// <summary>
        /// 印刷コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand PrintCommand
        {
            get
            {
                if (this._printCommand == null)
                {
                    // Print passes the extra false argument, as WindowCloseCommand does; the
                    // export commands below do not.
                    this._printCommand = new CDtIntegrateRelayCommand(this.m_outputExecutor.PrintExecute, this.m_outputExecutor.CanPrintExecute, this.m_editorParameter.CommonStatusViewModel, false);
                }
                return this._printCommand;
            }
        }

        /// <summary>
        /// PDFのエクスポートコマンドのインスタンスを取得します。
        /// </summary>
        public ICommand PDFExportCommand
        {
            get
            {
                if (this._pdfExportCommand == null)
                {
                    // PDF, image, Word and Excel export each pair an execute and a can-execute
                    // method on the same output executor, which also received the fax paths.
                    this._pdfExportCommand = new CDtIntegrateRelayCommand(this.m_outputExecutor.PDFExportExecute, this.m_outputExecutor.CanPDFExportExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._pdfExportCommand;
            }
        }
        /// <summary>
        /// 単一画像形式のエクスポートコマンドのインスタンスを取得します。
        /// </summary>
        public ICommand ImageExportCommand
        {
            get
            {
                if (this._imageExportCommand == null)
                {
                    this._imageExportCommand = new CDtIntegrateRelayCommand(this.m_outputExecutor.ImageExportExecute, this.m_outputExecutor.CanImageExportExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._imageExportCommand;
            }
        }

        /// <summary>
        /// Wordのエクスポートコマンドのインスタンスを取得します。
        /// </summary>
        public ICommand WORDExportCommand
        {
            get
            {
                if (this._wordExportCommand == null)
                {
                    this._wordExportCommand = new CDtIntegrateRelayCommand(this.m_outputExecutor.WORDExportExecute, this.m_outputExecutor.CanWORDExportExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._wordExportCommand;
            }
        }

        /// <summary>
        /// Excelのエクスポートコマンドのインスタンスを取得します。
        /// </summary>
        public ICommand EXCELExportCommand
        {
            get
            {
                if (this._excelExportCommand == null)
                {
                    this._excelExportCommand = new CDtIntegrateRelayCommand(this.m_outputExecutor.EXCELExportExecute, this.m_outputExecutor.CanEXCELExportExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._excelExportCommand;
            }
        }

        /// <summary>
        /// 暗号化解除コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand RemoveEncryptionCommand
        {
            get
            {
                if (this._removeEncryptionCommand == null)
                {
                    // Backed by the two private methods below rather than by an executor field.
                    this._removeEncryptionCommand = new CDtIntegrateRelayCommand(this.RemoveEncryptionExecute, this.canRemoveEncryptionCommandExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._removeEncryptionCommand;
            }
        }

        /// <summary>
        /// 暗号化解除コマンド実行判定時の処理を行います。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行可能かどうかの判定</returns>
        private bool canRemoveEncryptionCommandExecute(object parameter)
        {
            bool ret = false;
            // The starting false is overwritten; the result comes entirely from
            // CanRemoveEncryption on the status view model.
            ret = CDtEditEncryptionExecuter.CanRemoveEncryption(this.m_editorParameter.CommonStatusViewModel);
            return ret;
        }

        /// <summary>
        /// 暗号化解除コマンド実行時の処理を行います。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private void RemoveEncryptionExecute(object parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);
            try
            {
                // Removal uses the shared SaveManager. An exception is turned into MG_ITE_0144
                // with a derived error code and is not rethrown.
                CDtEditEncryptionExecuter.RemoveEncryption(this.m_editorParameter.CommonStatusViewModel, this.m_editorParameter.SaveManager);
            }
            catch (Exception exception)
            {
                // "MG_ITE_0144": "PDFファイルの暗号化解除に失敗しました。\n{0}"
                string errorCode = CDtDefines.GetCommonErrorCode(exception, DtErrorCode.RemoveEncryptionError);
                Common.CDtMessageBox.ShowMessageBox("MG_ITE_0144", errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Batesの連番付与コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand AddBatesNumberCommand
        {
            get
            {
                if (this._addBatesNumberCommand == null)
                {
                    // Add uses CDtIntegrateRelayCommand, while Delete below uses
                    // CDtEditDocumentRelayCommand; Add's handler calls FixEditing itself.
                    this._addBatesNumberCommand =
                        new CDtIntegrateRelayCommand(this.executeAddBatesNumber,
                                                     this.canExecuteAddBatesNumber,
                                                     this.m_editorParameter.CommonStatusViewModel);
                }
                return this._addBatesNumberCommand;
            }
        }

        /// <summary>
        /// Batesの削除コマンドのインスタンスを取得する。
        /// </summary>
        public ICommand DeleteBatesNumberCommand
        {
            get
            {
                if (this._deleteBatesNumberCommand == null)
                {
                    this._deleteBatesNumberCommand =
                        new CDtEditDocumentRelayCommand(this.executeDeleteBatesNumber,
                                                        this.canExecuteDeleteBatesNumer,
                                                        this.m_editorParameter.CommonStatusViewModel);
                }
                return this._deleteBatesNumberCommand;
            }
        }

        /// <summary>
        /// AddBatesNumberの実行
        /// </summary>
        /// <param name="i_parameter">pamamter</param>
        private void executeAddBatesNumber(object i_parameter)
        {
            var procName = "CDtRegisterCommonCommandExecutor." + CIwLogger.GetMethodName("executeAddBatesNumber");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(procName, "Argument1 = {0}", i_parameter);

                var ret = true;
                // FixEditing must return true before Bates numbers are added; when it returns
                // false, the command does nothing further.
                ret = this.m_editorParameter.CommonStatusViewModel.FixEditing();
                if (ret)
                {
                    // A new CDtBatesNumberExecutor is built for each run. It receives the shared
                    // save executor, undo manager and save manager instead of keeping its own.
                    CDtBatesNumberExecutor batesNumberExecutor =
                    new CDtBatesNumberExecutor(m_editorParameter.CommonStatusViewModel,
                                               this._saveExecutor,
                                               this.m_editorParameter.UndoRedoManager,
                                               this.m_editorParameter.SaveManager);
                    batesNumberExecutor.AddBatesNumber();
                }               
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(procName);
            }
        }

        /// <summary>
        /// AddBatesNumberコマンドのCanExecuteの判定
        /// </summary>
        /// <param name="i_parameter">pamamter</param>
        private bool canExecuteAddBatesNumber(object i_parameter)
        {
            bool ret = false;
            try
            {
                // ページ編集可能か
                if (!this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.PageEdit))
                {
                    // Add only requires that the current mode allows page editing; it does not
                    // check the page count.
                    ret = true;
                }
            }
            catch (Exception e)
            {
                // An exception during the check is logged and leaves the command disabled instead
                // of reaching the binding.
                CDtDefines.Logger.LogErrorException(e);
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// DeleteBatesNumberの実行
        /// </summary>
        /// <param name="i_parameter">pamamter</param>
        private void executeDeleteBatesNumber(object i_parameter)
        {
            var procName = "CDtRegisterCommonCommandExecutor." + CIwLogger.GetMethodName("executeDeleteBatesNumber");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(procName, "Argument1 = {0}", i_parameter);
                // Unlike Add, this handler makes no FixEditing call before creating the executor.
                CDtBatesNumberExecutor batesNumberExecutor =
                    new CDtBatesNumberExecutor(m_editorParameter.CommonStatusViewModel, 
                                               this._saveExecutor,
                                               this.m_editorParameter.UndoRedoManager,
                                               this.m_editorParameter.SaveManager);
                batesNumberExecutor.DeleteBatesNumber();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(procName);
            }
        }

        /// <summary>
        /// DeleteBatesNumberコマンドのCanExecuteの判定
        /// </summary>
        /// <param name="i_parameter">pamamter</param>
        private bool canExecuteDeleteBatesNumer(object i_parameter)
        {
            bool ret = false;
            try
            {
                // ページ数.
                if (this.m_editorParameter.CommonStatusViewModel.DocumentViewModel.PageCount > 0)
                {
                    // ページ編集可能か
                    if (!this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.PageEdit))
                    {
                        ret = true;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception during the check is logged and disables the command.
                CDtDefines.Logger.LogErrorException(e);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// PDFの注釈表示コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand DisplayAnnotationCommand
        {
            get
            {
                if (this._displayAnnotationCommand == null)
                {
                    this._displayAnnotationCommand = new CDtIntegrateRelayCommand(this.displayAnnotationCommand, this.canDisplayAnnotationCommand, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._displayAnnotationCommand;
            }
        }

        /// <summary>
        /// PDFの注釈表示コマンド実行時の処理を行います。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private void displayAnnotationCommand(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);
                // The toggle happens only when FixEditing succeeds. Each run flips
                // DisplayedAnnotation, so two successful runs restore the original setting.
                if (this.m_editorParameter.CommonStatusViewModel.FixEditing())
                {
                    this.m_editorParameter.CommonStatusViewModel.DisplayedAnnotation = !this.m_editorParameter.CommonStatusViewModel.DisplayedAnnotation;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// PDFの注釈表示コマンド実行可否判定処理を行います。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        /// <returns>コマンドが実行可能かどうかの判定</returns>
        private bool canDisplayAnnotationCommand(object parameter)
        {
            // Enabled by default; only a mode whose DisableFunction includes UnDisplayAnnotation
            // turns it off.
            bool ret = true;
            if (this.m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.UnDisplayAnnotation))
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// バージョン情報コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand VersionInformationCommand
        {
            get
            {
                if (this._versionInformationCommand == null)
                {
                    // The version-information view model is created once and kept in _verInfoCmd;
                    // its two handlers back the relay command.
                    if (_verInfoCmd == null)
                    {
                        _verInfoCmd = new CDtVersionInformationCommand();
                    }

                    this._versionInformationCommand = new CDtIntegrateRelayCommand(this._verInfoCmd.VersionInfoCmdExeHandler, this._verInfoCmd.VersionInfoCmdCanExeHandler, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._versionInformationCommand;
            }
        }

        /// <summary>
        /// 取扱説明書（ポータル）をブラウザで開くコマンド
        /// </summary>
        public ICommand ManualPortalCommand
        {
            // Help commands belong to m_HelpExecutor and are returned as they are, without caching
            // here.
            get { return m_HelpExecutor.ManualPortalCommand; }
        }

        /// <summary>
        /// オンラインマニュアル（ポータル）をブラウザで開くコマンド
        /// </summary>
        public ICommand OnlineManualPortalCommand
        {
            get { return m_HelpExecutor.OnlineManualPortalCommand; }
        }

        /// <summary>
        /// 取扱説明書初心者編付属ページをブラウザで開くコマンド
        /// </summary>
        public ICommand ManualBeginnersCommand
        {
            // This manual command comes from the open/create executor, not from m_HelpExecutor.
            get { return this.m_OpenCreateCmdExecutor.OpenManualBeginnersCommand; }
        }

        /// <summary>
        /// フィーダー情報コマンド
        /// </summary>
        public ICommand FeederInformationCommand
        {
            get { return m_HelpExecutor.FeederInformationCommand; }
        }

        /// <summary>
        /// システム設定コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand SystemSettingCommand
        {
            get
            {
                if (this._systemSettingCommand == null)
                {
                    if (_sysSetCmd == null)
                    {
                        // The settings view model receives the status view model and is created
                        // only once, together with the relay command.
                        _sysSetCmd = new CDtSystemSettingCommand(this.m_editorParameter.CommonStatusViewModel);
                    }

                    this._systemSettingCommand = new CDtIntegrateRelayCommand(this._sysSetCmd.SystemSetingCmdExeHandler, this._sysSetCmd.SystemSettingCmdCanExeHandler, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._systemSettingCommand;
            }
        }

        /// <summary>
        /// ズーム率変更コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand CustomZoomCommand
        {
            get
            {
                if (this._customZoomCommand == null)
                {
                    // Built from only the execute handler and false, with no can-execute handler
                    // and no status view model.
                    this._customZoomCommand = new CDtIntegrateRelayCommand(this.customZoomExecute, false);
                }
                return this._customZoomCommand;
            }
        }

        /// <summary>
        /// ズーム率変更コマンド実行時の処理を行います。
        /// </summary>
        /// <param name="i_element">コマンドパラメータ</param>
        private void customZoomExecute(object i_element)
        {
            // Captured so the finally block can log the dialog result, which stays null if showing
            // the dialog throws.
            bool? dialogResult = null;
            // Created before the try, so the finally block can always dispose it.
            CDtZoomSettingDialog zoomSetDialog = new CDtZoomSettingDialog(m_editorParameter);
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                zoomSetDialog.Owner = Common.CDtUIUtility.GetCurrentThreadWindow();
              
                // Positions the dialog relative to the window that owns the current thread, which
                // was just set as Owner.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(zoomSetDialog, zoomSetDialog.Owner);

                // Modal: execution waits here until the dialog closes.
                zoomSetDialog.ShowDialog();

                dialogResult = zoomSetDialog.DialogResult;

                // Nothing changes unless the dialog was confirmed and a zoom mode other than None
                // was chosen.
                if (zoomSetDialog.DialogResult == true && ((CDtZoomSettingDialogViewModel)zoomSetDialog.DataContext).SettingZoomMode != DtZoomModes.None)
                {
                    this.m_editorParameter.CommonStatusViewModel.ZoomMode = ((CDtZoomSettingDialogViewModel)zoomSetDialog.DataContext).SettingZoomMode;

                    // Only Select, StandardsWidth and PageAll also copy the numeric zoom, dividing
                    // it by 100: 150 gives 1.5 and 75 gives 0.75. Other modes set ZoomMode alone.
                    switch (this.m_editorParameter.CommonStatusViewModel.ZoomMode)
                    {
                        case DtZoomModes.Select:
                        case DtZoomModes.StandardsWidth:
                        case DtZoomModes.PageAll:
                            this.m_editorParameter.CommonStatusViewModel.Zoom = ((CDtZoomSettingDialogViewModel)zoomSetDialog.DataContext).SettingZoom / 100d;
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                // Disposed on every path, including when ShowDialog or the zoom assignment throws.
                zoomSetDialog.Dispose();

                CDtDefines.Logger.LogCommand("CDtRegisterCommonCommandExecutor." + CIwLogger.GetMethodName("customZoomExecute"), "DialogResult={0}", dialogResult);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 独自しおり追加コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand CreateOuterOutputIconCommand
        {
            get
            {
                if (this._createOuterOutputIconCommand == null)
                {
                    // All OuterOutputIcon commands route to m_OuterOutputIconExecutor, which
                    // received the save and close executors in the constructor.
                    this._createOuterOutputIconCommand = new CDtEditDocumentRelayCommand(this.m_OuterOutputIconExecutor.CreateOuterOutputIconExecute, this.m_OuterOutputIconExecutor.CanCreateOuterOutputIconExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._createOuterOutputIconCommand;
            }
        }

        /// <summary>
        /// 独自しおり編集コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand EditOuterOutputIconCommand
        {
            get
            {
                if (this._editOuterOutputIconCommand == null)
                {
                    this._editOuterOutputIconCommand = new CDtEditDocumentRelayCommand(this.m_OuterOutputIconExecutor.EditOuterOutputIconExecute, this.m_OuterOutputIconExecutor.CanEditOuterOutputIconExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._editOuterOutputIconCommand;
            }
        }

        /// <summary>
        /// 独自しおり色編集コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand EditOuterOutputIconColorCommand
        {
            get
            {
                if (this._editOuterOutputIconColorCommand == null)
                {
                    this._editOuterOutputIconColorCommand = new CDtEditDocumentRelayCommand(this.m_OuterOutputIconExecutor.EditOuterOutputIconColorExecute, this.m_OuterOutputIconExecutor.CanEditOuterOutputIconColorExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._editOuterOutputIconColorCommand;
            }
        }

        /// <summary>
        /// 独自しおり削除コマンドのインスタンスを取得します。
        /// </summary>
        public ICommand RemoveOuterOutputIconCommand
        {
            get
            {
                if (this._removeOuterOutputIconCommand == null)
                {
                    this._removeOuterOutputIconCommand = new CDtEditDocumentRelayCommand(this.m_OuterOutputIconExecutor.RemoveOuterOutputIconExecute, this.m_OuterOutputIconExecutor.CanRemoveOuterOutputIconExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._removeOuterOutputIconCommand;
            }
        }

        /// <summary>
        /// 独自しおりコマンドのインスタンスを取得します。
        /// </summary>
        public ICommand OuterOutputIconCommand
        {
            get
            {
                if (this._OuterOutputIconCommand == null)
                {
                    // Of the OuterOutputIcon commands, only this one passes the FixEditing and
                    // CanUpdateView flags, as the save commands do.
                    this._OuterOutputIconCommand = new CDtEditDocumentRelayCommand(this.m_OuterOutputIconExecutor.OuterOutputIconExecute, this.m_OuterOutputIconExecutor.CanOuterOutputIconExecute, this.m_editorParameter.CommonStatusViewModel, DtEditRelayCommandFunction.FixEditing | DtEditRelayCommandFunction.CanUpdateView);
                }
                return this._OuterOutputIconCommand;
            }
        }

        /// <summary>
        /// フォーカス全画面(先頭)コマンドのインスタンスを取得します。
        /// </summary>
        internal ICommand FullScreenBeginningCommand
        { 
            get 
            {
                if (this._fullScreenBeginningCommand == null)
                {
                    // Both full-screen commands share CanFullScreenCommandExecute and differ only
                    // in their execute handler.
                    this._fullScreenBeginningCommand = new CDtIntegrateRelayCommand(this.m_FullScreenExecutor.FullScreenBeginningCommandExecute, this.m_FullScreenExecutor.CanFullScreenCommandExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._fullScreenBeginningCommand;            
            }
        }

        /// <summary>
        /// フォーカス全画面(表示ページ)コマンドのインスタンスを取得します。
        /// </summary>
        internal ICommand FullScreenCurrentCommand
        {
            get
            {
                if (this._fullScreenCurrentCommand == null)
                {
                    this._fullScreenCurrentCommand = new CDtIntegrateRelayCommand(this.m_FullScreenExecutor.FullScreenCurrentCommandExecute, this.m_FullScreenExecutor.CanFullScreenCommandExecute, this.m_editorParameter.CommonStatusViewModel);
                }
                return this._fullScreenCurrentCommand;
            }
        }
    }
}
