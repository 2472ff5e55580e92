/*
 * Exposes the editor's page edits and file imports as WPF ICommand objects. Each command is
 * created on first access and shares the status view model, undo manager and utility passed to the
 * constructor. The page edits (rotate, insert blank, delete, move by drag and drop, and move or
 * copy from another editor) all follow one path. They run an undo/redo command's Do, push its
 * result into the view model through CDtCommandViewModelUpdaterManager, and register the command
 * with the undo manager only when both steps succeed. If the view model update fails after a
 * successful Do, the edit is undone, and an Undo that throws raises
 * CDtStatusInconsistentException. The import commands open a dialog and pass the chosen files to
 * the current editing mode, logging any failure and reporting it in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Microsoft.Win32;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// 共通編集コマンドインナークラス。
    /// </summary>
    public class CDtCommonEditCommands
    {
        /// <summary>
        /// CommonStatusViewModel。
        /// </summary>
        private CDtCommonStatusViewModel m_CommonStatusViewModel;

        /// <summary>
        /// 元に戻す/やり直す管理。
        /// </summary>
        private CDtUndoRedoManager m_undoManager;

        /// <summary>
        /// Used only when pages are dropped from another editor, where it is passed on to
        /// CDtDragDropPageExcutor.MoveFromOtherPage.
        /// </summary>
        private Selnevel.elroVo.Editor.Integrate.Common.CDtUtility m_Utility;



        #region メンバ変数

        #region ページ編集

        /// <summary>
        /// 白紙ページ挿入コマンド。
        /// </summary>
        private CDtIntegrateRelayCommand m_insertBlankPageCommand;

        /// <summary>
        /// ページ移動コマンド。
        /// </summary>
        private CDtIntegrateRelayCommand m_movePageCommand;

        /// <summary>
        /// 選択しているページ削除コマンド。
        /// </summary>
        private CDtIntegrateRelayCommand m_deleteSelectedPagesCommand;

        /// <summary>
        /// 他エディタからのファイルを移動(ドラッグドロップでのオペレーション MOVE/COPY).
        /// </summary>
        private CDtIntegrateRelayCommand m_movePageFromOtherEditorCommand;

        #endregion

        #region ファイル

        /// <summary>
        /// Import command that uses the standard Windows open-file dialog; created on first access
        /// to ImportFileFromWindowsFolderCommand.
        /// </summary>
        private Common.CDtIntegrateRelayCommand _importFileFromWindowsFolderCommand;

        /// <summary>
        /// Import command that uses the browser-based open-file dialog; created on first access to
        /// CabinetImportCommandCommand and enabled only in the standard edition.
        /// </summary>
        private Common.CDtIntegrateRelayCommand _cabinetImportCommand;

        #endregion

        #region Writer機能

        /// <summary>
        /// Writer挿入コマンド。
        /// </summary>
        private CDtRelayCommand m_writerImportCommand;

        #endregion Writer機能

        #endregion

        #region ページ編集

        #region [プロパティ]ページ回転コマンド

        /// <summary>
        /// ページ回転コマンド。
        /// </summary>
        private CDtEditDocumentRelayCommand m_rotateCurrentPageCommand;

        /// <summary>
        /// ページ回転コマンドを取得します。
        /// </summary>
        public ICommand RotateCurrentPageCommand
        {
            get
            {
                // The command is built once on first read and the same instance is returned on
                // later reads, so every binding shares it. The status view model captured here is
                // the one given to the constructor.
                if (this.m_rotateCurrentPageCommand == null)
                {
                    this.m_rotateCurrentPageCommand = new CDtEditDocumentRelayCommand(rotateCurrentPageExecute, canRotateCurrentPageExecute, m_CommonStatusViewModel);
                }

                return this.m_rotateCurrentPageCommand;
            }
        }

        /// <summary>
        /// ページ回転処理(90度回転).
        /// </summary>
        /// <param name="parameter">パラメータ。</param>
        private void rotateCurrentPageExecute(object parameter)
        {
            // Precondition: the parameter must be a CDtTriggerActionCommandArgs whose
            // CommandParameter is a DtRotateAngle. Any other parameter type makes the cast below
            // throw before any edit starts.
            CDtTriggerActionCommandArgs commandParameter = parameter as CDtTriggerActionCommandArgs;
            DtRotateAngle argAngle = (DtRotateAngle)commandParameter.CommandParameter;
            RotateCurrentPageExecute(argAngle);
        }

        /// <summary>
        /// 現在選択しているページが回転可能か否か判定します。
        /// </summary>
        /// <param name="parameter">トリガー(不要)。</param>
        /// <returns>判断結果。</returns>
        private bool canRotateCurrentPageExecute(object parameter)
        {
            return CanRotateCurrentPageExecute();
        }

        /// <summary>
        /// ページ回転処理(90度回転).
        /// 単一ページが対象のため、PrintAreaにて、実行した場合は、
        /// 呼び出し元は、CDtPrintAreaGridFormPreviewImageViewModel
        /// のCollectionChangedイベントが同時に発生する(二重登録防止用フラグ).
        /// </summary>
        /// <param name="dtAngle">回転角度</param>
        public void RotateCurrentPageExecute(DtRotateAngle dtAngle)
        {
            // DtRotateAngle.None is a no-op: no undo command is built, no message is shown and
            // nothing is added to the undo list.
            if (dtAngle == DtRotateAngle.None)
            {
                return;
            }

            // UndoRedoコマンドクラス作成
            CDtUndoRedoRotatePageCommand rotatePageCommand = new CDtUndoRedoRotatePageCommand(m_CommonStatusViewModel.ModeManager.CurrentEditingModeKey, m_CommonStatusViewModel.DocumentViewModel);
            // logicValidFlag records whether Do succeeded and viewModelValidFlag whether the view
            // model update succeeded. If Do fails, only the error message is shown. If Do succeeds
            // but the update fails, the message is shown and the edit is undone. Only when both
            // are true is the command registered for undo.
            bool logicValidFlag = true;
            CDtUndoRedoEditResult result = null;

            // ページ回転処理実行
            try
            {
                // Only the current page is rotated, even when several pages are selected. For
                // example, CurrentPageIndex 3 becomes the list {3}.
                CDtRotatePageArgs rotatePageArgs = new CDtRotatePageArgs(new List<int>() { m_CommonStatusViewModel.DocumentViewModel.CurrentPageIndex }, dtAngle);
                // Any exception from Do is swallowed here, and result stays null.
                result = (CDtUndoRedoEditResult)rotatePageCommand.Do(rotatePageArgs);
            }
            catch (Exception)
            {
                logicValidFlag = false;
            }

            bool viewModelValidFlag = false;
            if (logicValidFlag)
            {
                // ViewModel反映を行う。
                try
                {
                    // The view model update runs only after Do succeeded, because it needs the
                    // returned result.
                    CDtCommandViewModelUpdaterManager.Do(m_CommonStatusViewModel, result);
                    viewModelValidFlag = true;
                }
                catch (Exception)
                {
                }
            }

            if (!logicValidFlag || !viewModelValidFlag)
            {
                // One message covers both a failed edit and a failed view model update.
                CDtMessageBox.ShowMessageBox("MG_ITE_0119", new string[] { CDtMessageBox.FormatErrorCode("ITE", 34) });
            }

            // Undo is tried only when Do succeeded. A failed Do left no change to reverse.
            if (logicValidFlag && !viewModelValidFlag)
            {
                // ビューモデル反映処理に失敗した時の復帰処理。
                bool recoverFlag = true;
                try
                {
                    result = rotatePageCommand.Undo() as CDtUndoRedoEditResult;
                }
                catch (Exception)
                {
                    recoverFlag = false;
                }

                if (!recoverFlag)
                {
                    // If the rollback itself fails, the document and view model may disagree, so
                    // this exception leaves the command handler instead of being reported as a
                    // message.
                    throw new CDtStatusInconsistentException("ページ回転処理でリカバリできない例外が発生しました.");
                }
            }

            // Undoリストに登録。
            if (logicValidFlag && viewModelValidFlag)
            {
                // Only edits that succeeded fully enter the undo history, so a rolled-back edit
                // can never be redone.
                m_undoManager.AddCommand(rotatePageCommand);
            }

        }

        /// <summary>
        /// 現在選択しているページが回転可能か否か判定します。
        /// ※PossibleEditだけでは、Rotateの可否ができない。
        /// </summary>
        /// <returns>判断結果。</returns>
        public bool CanRotateCurrentPageExecute()
        {
            bool retVal = false;
            // Checks run in order and return false early. First, no current page (-1) is rejected
            // before Pages is indexed. Next, a mode whose DisableFunction contains the PageEdit
            // bit is rejected. Finally, the current page must carry the Rotate flag in
            // PossibleEdit.
            if (this.m_CommonStatusViewModel.DocumentViewModel.CurrentPageIndex == -1) return retVal;
            // ページ編集可能か
            if ((this.m_CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction & DtFunction.PageEdit) == DtFunction.PageEdit) return retVal;

            // 指定ページ回転可能かを取得
            if ((this.m_CommonStatusViewModel.DocumentViewModel.Pages[this.m_CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].PossibleEdit & DtPagePossibleEdit.Rotate) == DtPagePossibleEdit.Rotate)
            {
                // Rotation is allowed only when every other check has passed and the current
                // page's Rotate bit is set.
                retVal = true;
            }

            return retVal;
        }

        #endregion

        #region [プロパティ]ページ挿入コマンド

        /// <summary>
        /// 白紙ページ挿入コマンドを取得します。
        /// </summary>
        public ICommand InsertBlankPageCommand
        {
            get
            {
                if (this.m_insertBlankPageCommand == null)
                {
                    // Built once on first read and then reused.
                    this.m_insertBlankPageCommand = new CDtEditDocumentRelayCommand(this.insertBlankPageExecute, this.canInsertBlankPageExecute, m_CommonStatusViewModel);
                }

                return this.m_insertBlankPageCommand;
            }
        }

        /// <summary>
        /// 白紙ページ挿入コマンド。
        /// </summary>
        /// <param name="parameter">Trigger。</param>
        private void insertBlankPageExecute(object parameter)
        {
            // UndoReadoコマンドクラス作成
            CDtUndoRedoInsertBlankPageCommand insertBlankCommand = new CDtUndoRedoInsertBlankPageCommand(m_CommonStatusViewModel.ModeManager.CurrentEditingModeKey, m_CommonStatusViewModel.DocumentViewModel);
            // The insert position is taken from the current page index before the edit starts and
            // passed to CDtInsertBlankPageArgs.
            int insertPageIndex = this.m_CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;

            bool logicValidFlag = true;
            bool viewModelValidFlag = false;
            CDtUndoRedoEditResult result = null;
            // Both the edit and the view model update run inside the disposable scope returned by
            // DisablePagePropertyChanged. The scope is disposed when the block ends, so the error
            // message, any recovery Undo and the undo registration all run after it.
            using (this.m_CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
            {
                // 編集処理を行う.
                try
                {
                    CDtInsertBlankPageArgs insertBlankArgs = new CDtInsertBlankPageArgs(insertPageIndex);
                    result = (CDtUndoRedoEditResult)insertBlankCommand.Do(insertBlankArgs);
                }
                catch (Exception)
                {
                    logicValidFlag = false;
                }

                if (logicValidFlag)
                {
                    // ViewModel反映を行う。
                    try
                    {
                        CDtCommandViewModelUpdaterManager.Do(m_CommonStatusViewModel, result);
                        viewModelValidFlag = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Shown when either the insert or the view model update failed.
            if (!logicValidFlag || !viewModelValidFlag)
            {
                CDtMessageBox.ShowMessageBox("MG_ITE_0116", new string[] { CDtMessageBox.FormatErrorCode("ITE", 33) });
            }

            // Rolls back an insert whose view model update failed, so the document returns to its
            // state before the command.
            if (logicValidFlag && !viewModelValidFlag)
            {
                // ビューモデル反映処理に失敗した時の復帰処理。
                bool recoverFlag = true;
                try
                {
                    result = insertBlankCommand.Undo() as CDtUndoRedoEditResult;
                }
                catch (Exception)
                {
                    recoverFlag = false;
                }

                if (!recoverFlag)
                {
                    // An Undo that fails leaves the state unknown, so this exception propagates
                    // out of the handler.
                    throw new CDtStatusInconsistentException("白紙ページ処理でリカバリできない例外が発生しました.");
                }
            }

            // Undoリストに登録。
            if (logicValidFlag && viewModelValidFlag)
            {
                // Registered for undo only after both steps succeeded.
                m_undoManager.AddCommand(insertBlankCommand);
            }

        }

        /// <summary>
        /// 白紙ページ挿入判定。
        /// </summary>
        /// <param name="parameter">パラメータ。</param>
        /// <returns>白紙ページ挿入できるかどうかの判定。</returns>
        private bool canInsertBlankPageExecute(object parameter)
        {
            bool result = true;

            // nullチェック
            if (result)
            {
                result = m_CommonStatusViewModel.DocumentViewModel != null;
            }

            // Index判定
            if (result)
            {
                result = m_CommonStatusViewModel.DocumentViewModel.CurrentPageIndex > -1;
            }

            // ページ選択Null
            if (result)
            {
                result = m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs != null;
            }

            // ページ選択カウント
            if (result)
            {
                // A blank page is inserted relative to a single selection only; both zero and
                // several selected pages disable the command.
                result = m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs.Count == 1;
            }

            // 編集機能可能か否か
            if (result)
            {
                result = (m_CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction & DtFunction.PageEdit) != DtFunction.PageEdit;
            }

            // 白紙ページ挿入可能か否か
            if (result)
            {
                // Blank-page insertion is gated by the current page's Move permission; no separate
                // insert flag is checked.
                result = (m_CommonStatusViewModel.DocumentViewModel.Pages[m_CommonStatusViewModel.DocumentViewModel.CurrentPageIndex].PossibleEdit & DtPagePossibleEdit.Move) == DtPagePossibleEdit.Move;
            }

            return result;
        }

        #endregion

        #region [プロパティ]ページ移動コマンド

        /// <summary>
        /// ページ移動コマンド。
        /// ※ドラッグ＆ドロップ時。
        /// </summary>
        public ICommand MovePageCommand
        {
            get
            {
                if (this.m_movePageCommand == null)
                {
                    // Built once on first read and then reused.
                    this.m_movePageCommand = new CDtEditDocumentRelayCommand(this.movePageExecute, this.canMovePageExecute, m_CommonStatusViewModel);
                }

                return this.m_movePageCommand;
            }
        }

        /// <summary>
        /// ドラッグ＆ドロップ時の命令処理。
        /// </summary>
        /// <param name="parameter">ドラッグ＆ドロップ時の情報</param>
        private void movePageExecute(object parameter)
        {
            // UndoReadoコマンドクラス作成
            CDtUndoRedoMoveSelectPageCommand dndMoveCommand = new CDtUndoRedoMoveSelectPageCommand(m_CommonStatusViewModel.ModeManager.CurrentEditingModeKey, m_CommonStatusViewModel.DocumentViewModel);
            // The drag-and-drop data must be a CDtMovePageArgs. With any other type the `as` cast
            // yields null, and that null is passed to Do.
            CDtMovePageArgs movePageArgs = parameter as CDtMovePageArgs;

            bool logicValidFlag = true;
            bool viewModelValidFlag = false;
            CDtUndoRedoEditResult result = null;
            // The move and its view model update run inside the DisablePagePropertyChanged scope.
            // Messages and rollback happen after the scope is disposed.
            using (this.m_CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
            {
                // 編集処理を行う.
                try
                {
                    result = (CDtUndoRedoEditResult)dndMoveCommand.Do(movePageArgs);
                }
                catch (Exception)
                {
                    logicValidFlag = false;
                }

                if (logicValidFlag)
                {
                    // ViewModel反映を行う。
                    try
                    {
                        CDtCommandViewModelUpdaterManager.Do(m_CommonStatusViewModel, result);
                        viewModelValidFlag = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (!logicValidFlag || !viewModelValidFlag)
            {
                // ページ移動に失敗しましたダイアログ
                CDtMessageBox.ShowMessageBox("MG_ITE_0117", new string[] { CDtMessageBox.FormatErrorCode("ITE", 31) });
            }

            // Rolls back a move whose view model update failed.
            if (logicValidFlag && !viewModelValidFlag)
            {
                // ビューモデル反映処理に失敗した時の復帰処理。
                bool recoverFlag = true;
                try
                {
                    result = dndMoveCommand.Undo() as CDtUndoRedoEditResult;
                }
                catch (Exception)
                {
                    recoverFlag = false;
                }

                if (!recoverFlag)
                {
                    throw new CDtStatusInconsistentException("白紙ページ処理でリカバリできない例外が発生しました.");
                }
            }

            // Undoリストに登録。
            if (logicValidFlag && viewModelValidFlag)
            {
                // A move that invalidated signatures is still kept and registered for undo; the
                // user only gets a warning after the move has been made.
                if (result.ChangeEventArgs.HasInvalidatedSignatures == true)
                {
                    // 署名済みページ移動前「警告ダイアログ」
                    CDtMessageBox.ShowMessageBox("MG_ITE_0126", new string[] { CDtMessageBox.FormatErrorCode("ITE", 39) });
                }

                // Registered for undo only after the move and the view model update both
                // succeeded.
                m_undoManager.AddCommand(dndMoveCommand);
            }
        }

        /// <summary>
        /// ドラッグ＆ドロップ時の命令実行可能判定。
        /// </summary>
        /// <param name="parameter">ドラッグ＆ドロップ時の情報</param>
        /// <returns>命令実行可能かどうか判定</returns>
        private bool canMovePageExecute(object parameter)
        {
            // Unlike blank-page insertion, a move needs only one or more selected pages and a mode
            // that does not disable PageEdit. No per-page permission or current page index is
            // checked here.
            bool result = true;

            // nullチェック
            if (result)
            {
                result = m_CommonStatusViewModel.DocumentViewModel != null;
            }

            // ページ選択Null
            if (result)
            {
                result = m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs != null;
            }

            // ページ選択カウント
            if (result)
            {
                result = m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs.Count > 0;
            }

            // 編集機能可能か否か
            if (result)
            {
                result = (m_CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction & DtFunction.PageEdit) != DtFunction.PageEdit;
            }

            return result;
        }

        #endregion

        #region [プロパティ]ページ削除コマンド

        /// <summary>
        /// ページ削除コマンドを取得します。
        /// </summary>
        public ICommand DeletePagesCommand
        {
            get
            {
                if (this.m_deleteSelectedPagesCommand == null)
                {
                    // Built once on first read and then reused.
                    this.m_deleteSelectedPagesCommand = new CDtEditDocumentRelayCommand(this.deletePagesExecute, this.canDeletePagesExecute, m_CommonStatusViewModel);
                }

                return this.m_deleteSelectedPagesCommand;
            }
        }

        /// <summary>
        /// ページ削除コマンド。
        /// </summary>
        /// <param name="parameter">Trigger。</param>
        private void deletePagesExecute(object parameter)
        {
            // The command path is never silent and supplies its own message ID and error code.
            this.DeletePagesExecute(false, "MG_ITE_0118", CDtMessageBox.FormatErrorCode("ITE", 32));
        }

        /// <summary>
        /// Public entry point for deleting the selected pages. i_isSilent suppresses only the error
        /// dialog; rollback after a failed view model update, the exception on a failed rollback
        /// and undo registration still happen as usual. The message ID and error code passed in are
        /// shown when the delete fails and the call is not silent.
        /// </summary>
        public void DeletePagesExecute(bool i_isSilent, string i_errorMessageID, string i_errorID)
        {
            // UndoReadoコマンドクラス作成
            CDtUndoRedoDeletePageCommand deleteCommand = new CDtUndoRedoDeletePageCommand(m_CommonStatusViewModel.ModeManager.CurrentEditingModeKey, m_CommonStatusViewModel.DocumentViewModel);
            bool logicValidFlag = true;
            bool viewModelValidFlag = false;
            CDtUndoRedoEditResult result = null;
            using (this.m_CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
            {
                // 編集処理を行う.
                try
                {
                    // The pages to delete are the selection at the time of the call, passed to
                    // CDtDeletePageArgs.
                    CDtDeletePageArgs deleteArgs = new CDtDeletePageArgs(m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs);
                    result = (CDtUndoRedoEditResult)deleteCommand.Do(deleteArgs);
                }
                catch (Exception)
                {
                    logicValidFlag = false;
                }

                if (logicValidFlag)
                {
                    // ViewModel反映を行う。
                    try
                    {
                        CDtCommandViewModelUpdaterManager.Do(m_CommonStatusViewModel, result);
                        viewModelValidFlag = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // When silent, failures give no user feedback here.
            if (false == i_isSilent)
            {
                if (!logicValidFlag || !viewModelValidFlag)
                {
                    CDtMessageBox.ShowMessageBox(i_errorMessageID, new string[] { i_errorID });
                }
            }

            // Rolls back a delete whose view model update failed.
            if (logicValidFlag && !viewModelValidFlag)
            {
                // ビューモデル反映処理に失敗した時の復帰処理。
                bool recoverFlag = true;
                try
                {
                    result = deleteCommand.Undo() as CDtUndoRedoEditResult;
                }
                catch (Exception)
                {
                    recoverFlag = false;
                }

                if (!recoverFlag)
                {
                    // The exception propagates even when i_isSilent is true.
                    throw new CDtStatusInconsistentException("ページ削除処理でリカバリできない例外が発生しました.");
                }
            }

            // Undoリストに登録。
            if (logicValidFlag && viewModelValidFlag)
            {
                // Registered for undo only after both steps succeeded.
                m_undoManager.AddCommand(deleteCommand);
            }
        }

        /// <summary>
        /// ページ削除判定。
        /// </summary>
        /// <param name="parameter">パラメータ。</param>
        /// <returns>ページ削除できるかどうかの判定。</returns>
        public bool canDeletePagesExecute(object parameter)
        {
            // Returns false early when there is no document, no selection or an empty selection,
            // when the mode disables PageEdit, or when PageDisableCount is not zero.
            bool retVal = false;
            // nullチェック & ページ選択Null & ページ選択カウント
            if (this.m_CommonStatusViewModel.DocumentViewModel == null) return retVal;
            if (this.m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs == null) return retVal;
            if (this.m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs.Count <= 0) return retVal;
            if ((this.m_CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction & DtFunction.PageEdit) == DtFunction.PageEdit) return retVal;
            if (this.m_CommonStatusViewModel.DocumentViewModel.PageDisableCount != 0) return retVal;

            // When the early checks pass, the result starts as true and is then narrowed by the
            // per-page loop below.
            retVal = true;

            // ページ削除可能か否か
            foreach (int pageIndex in m_CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs)
            {
                // Every selected page must carry the Remove flag. The first page without it stops
                // the loop with false. For example, selection {0, 2} where page 2 lacks Remove
                // returns false.
                if ((m_CommonStatusViewModel.DocumentViewModel.Pages[pageIndex].PossibleEdit & DtPagePossibleEdit.Remove) != DtPagePossibleEdit.Remove)
                {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        #endregion

        #region		他エディタからのファイルを移動(ドラッグドロップでのオペレーション MOVE/COPY)

        /// <summary>
        /// 他エディタからのファイルを移動(ドラッグドロップ) 移動実行。
        /// </summary>
        public ICommand MovePageFromOtherEditorCommand
        {
            get
            {
                if (this.m_movePageFromOtherEditorCommand == null)
                {
                    // 編集実行中であればCommandを発行しない.
                    this.m_movePageFromOtherEditorCommand = new CDtEditDocumentRelayCommand(this.movePageFromOtherEditorExecute, this.canMovePageFromOtherEditorExecute, m_CommonStatusViewModel);
                }

                return this.m_movePageFromOtherEditorCommand;
            }
        }

        /// <summary>
        /// 他エディタからのファイルを移動(ドラッグドロップ) 移動実行。
        /// </summary>
        /// <param name="parameter">ドラッグドロップ</param>
        private void movePageFromOtherEditorExecute(object parameter)
        {
            // No undo command is built up front here. MoveFromOtherPage returns both the command
            // and its result as one set.
            bool logicValidFlag = true;

            CDtUndoRedoEditPageCommandSet undoRedoSet = null;
            // Precondition: the parameter must be a CDtMovePageFromOtherEditorArgs. Otherwise args
            // is null, the first dereference inside the try marks the edit as failed, and the
            // later IsCopy read throws.
            CDtMovePageFromOtherEditorArgs args = parameter as CDtMovePageFromOtherEditorArgs;

            // 取り込み元ドキュメントのページ移動先にコピーする。
            try
            {
                // IsCopy selects copy or move, MoveTo is the destination in this document and
                // DataObject carries the dragged data from the other editor.
                undoRedoSet = CDtDragDropPageExcutor.MoveFromOtherPage(m_CommonStatusViewModel, m_Utility, args.IsCopy, args.MoveTo, args.DataObject);
            }
            catch (Exception)
            {
                logicValidFlag = false;
            }

            bool viewModelValidFlag = false;
            if (logicValidFlag)
            {
                // ViewModel反映を行う。
                try
                {
                    // The view model is updated from the result that came back in the set.
                    CDtCommandViewModelUpdaterManager.Do(m_CommonStatusViewModel, undoRedoSet.Result);
                    viewModelValidFlag = true;
                }
                catch (Exception)
                {
                }
            }

            if (!logicValidFlag || !viewModelValidFlag)
            {
                // The move message is the default and is replaced by the copy message when IsCopy
                // is true.
                string messageID = "MG_ITE_0117";
                string errorCodeID = CDtMessageBox.FormatErrorCode("ITE", 31);

                if (args.IsCopy == true)
                {
                    messageID = "MG_ITE_0127";
                    errorCodeID = CDtMessageBox.FormatErrorCode("ITE", 31);
                }

                CDtMessageBox.ShowMessageBox(messageID, new string[] { errorCodeID });
            }

            if (logicValidFlag && !viewModelValidFlag)
            {
                // ビューモデル反映処理に失敗した時の復帰処理。
                bool recoverFlag = true;
                try
                {
                    // Rollback uses the command returned in the set, since no command existed
                    // before the call.
                    undoRedoSet.command.Undo();
                }
                catch (Exception)
                {
                    recoverFlag = false;
                }

                if (!recoverFlag)
                {
                    throw new CDtStatusInconsistentException("他エディタからのDragDrop処理でリカバリできない例外が発生しました.");
                }
            }

            if (logicValidFlag && viewModelValidFlag)
            {
                // Only a fully successful drop is registered for undo.
                m_undoManager.AddCommand(undoRedoSet.command);
            }
        }

        /// <summary>
        /// 他エディタからのファイルを移動(ドラッグドロップ) 移動可能判定。
        /// </summary>
        /// <param name="parameter">ドラッグドロップ</param>
        /// <returns>判定結果</returns>
        private bool canMovePageFromOtherEditorExecute(object parameter)
        {
            // The only requirement is that the current mode does not disable PageEdit; no document
            // or selection checks are made.
            bool result = true;

            //　PageEdit が 等しくない場合(DisableFunction に PageEdit ビットフラグが立っていない場合).
            if (result)
            {
                result = ((m_CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction & DtFunction.PageEdit) != DtFunction.PageEdit);
            }

            return result;
        }

        #endregion

        #endregion

        #region ファイル

        #region 作業ファイル指定参照

        /// <summary>
        /// 作業ファイル指定参照コマンドを取得します。
        /// </summary>
        public ICommand ImportFileFromWindowsFolderCommand
        {
            get
            {
                if (this._importFileFromWindowsFolderCommand == null)
                {
                    // Unlike the page-edit commands, this one also passes
                    // DtEditRelayCommandFunction.CanUpdateView to the command.
                    this._importFileFromWindowsFolderCommand = new CDtEditDocumentRelayCommand(this.importFileFromWindowsFolderCommand, this.canImportFileFromWindowsFolderCommand, m_CommonStatusViewModel, DtEditRelayCommandFunction.CanUpdateView);
                }

                return this._importFileFromWindowsFolderCommand;
            }
        }

        /// <summary>
        /// Opens the Windows multi-select file dialog, imports the chosen files through the current
        /// editing mode, and then restores focus to the work pane if it had focus before.
        /// </summary>
        private void importFileFromWindowsFolderCommand(object parameter)
        {
            try
            {
                // Logs entry with the parameter; the finally block logs exit on every path.
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // まずは固定
                bool insertFlag = false;

                //Windows標準ダイアログ使用版
                DtPane existingPane = m_CommonStatusViewModel.CurrentFocusedPane;
                // The focused pane is recorded before the dialog opens so that focus can be
                // returned afterwards.
                OpenFileDialog openFileDialog = new OpenFileDialog();

                // ダイアログの設定
                openFileDialog.Multiselect = true;
                // The resource string serves as the label and "|*.*" completes one filter entry
                // that matches all files.
                openFileDialog.Filter = (Application.Current.FindResource("GL_ITE_1015_0004") as string) + "|*.*";
                openFileDialog.Title = Application.Current.FindResource("GL_ITE_1015_0006") as string;

                // ダイアログを開く
                if (openFileDialog.ShowDialog() == true)
                {
                    // 取り込む
                    m_CommonStatusViewModel.ModeManager.CurrentEditingMode.Import(new System.Collections.ObjectModel.Collection<string>(openFileDialog.FileNames), insertFlag, false);
                }

                // Focus returns to the work pane whether the user chose files or cancelled, but
                // only if it had focus before the dialog.
                if (existingPane == DtPane.WorkPane)
                {
                    CDtUIUtility.SetFocusPane(existingPane);
                }
            }
            // OutOfMemoryExceptionもここで拾う
            catch (OutOfMemoryException ex)
            {
                // Catch order matters: the specific OutOfMemoryException must come before
                // Exception. It is logged and rethrown instead of being shown as a message.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported to the user, and is not rethrown.
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBox.ShowMessageBox("MG_ITE_0028", new string[] { CDtMessageBox.FormatErrorCode("ITE", 30) });
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Enabled only when the document can be edited and the current editing mode reports that
        /// import is possible.
        /// </summary>
        private bool canImportFileFromWindowsFolderCommand(object parameter)
        {
            bool result = true;

            // ドキュメント編集可能か判定
            if (result)
            {
                result = m_CommonStatusViewModel.CanEditProperty.CanEditDocument;
            }

            // 取り込み可能か判定
            if (result)
            {
                result = m_CommonStatusViewModel.ModeManager.CurrentEditingMode.CanImport();
            }

            return result;
        }

        #endregion

        #region キャビネットファイル指定参照

        /// <summary>
        /// キャビネットファイル指定参照コマンドを取得します。
        /// </summary>
        public ICommand CabinetImportCommandCommand
        {
            get
            {
                if (this._cabinetImportCommand == null)
                {
                    // Also passes DtEditRelayCommandFunction.CanUpdateView, like the
                    // Windows-folder import.
                    this._cabinetImportCommand = new CDtEditDocumentRelayCommand(this.cabinetImportCommand, this.canCabinetImportCommand, m_CommonStatusViewModel, DtEditRelayCommandFunction.CanUpdateView);
                }

                return this._cabinetImportCommand;
            }
        }

        /// <summary>
        /// Same flow as the Windows-folder import, but it uses the browser-based dialog shown over
        /// the thread's active window. The dialog object itself is handed to the mode's
        /// CabinetImport.
        /// </summary>
        private void cabinetImportCommand(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);
                DtPane existingPane = m_CommonStatusViewModel.CurrentFocusedPane;
                // 現在のスレッドのActiveウィンドウ取得
                Window owner = CDtUIUtility.GetCurrentThreadWindow();

                //ブラウザ使用版
                using (Browser.BrowserLib.CDtOpenFileDialog openFileDialog = new Browser.BrowserLib.CDtOpenFileDialog())
                {
                    openFileDialog.Title = Application.Current.FindResource("GL_ITE_1015_0006") as string;
                    openFileDialog.FileType = (Application.Current.FindResource("GL_ITE_1015_0004") as string) + "|*.*";
                    openFileDialog.Multiselect = true;
                    // Import runs only when the dialog returns OK.
                    if (openFileDialog.ShowBrowserDialog(owner) == Browser.Common.DtBrowserDialogResult.OK)
                    {
                        // 取り込む
                        m_CommonStatusViewModel.ModeManager.CurrentEditingMode.CabinetImport(openFileDialog);
                    }
                    // Focus is restored inside the using block, before the dialog is disposed.
                    if (existingPane == DtPane.WorkPane)
                    {
                        CDtUIUtility.SetFocusPane(existingPane);
                    }
                }
            }
            // OutOfMemoryExceptionもここで拾う
            catch (OutOfMemoryException ex)
            {
                // As in the Windows-folder import, OutOfMemoryException is logged and rethrown,
                // while other exceptions are only logged and reported.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBox.ShowMessageBox("MG_ITE_0028", new string[] { CDtMessageBox.FormatErrorCode("ITE", 30) });
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Same checks as the Windows-folder import, plus the requirement that IsStandardEdition is
        /// true.
        /// </summary>
        private bool canCabinetImportCommand(object parameter)
        {
            bool result = true;

            // ドキュメント編集可能か判定
            if (result)
            {
                result = m_CommonStatusViewModel.CanEditProperty.CanEditDocument;
            }

            // 取り込み可能か判定
            if (result)
            {
                result = m_CommonStatusViewModel.ModeManager.CurrentEditingMode.CanImport();
            }

            // 標準版
            if (result)
            {
                result = m_CommonStatusViewModel.IsStandardEdition;
            }

            return result;
        }

        #endregion

        #endregion

        #region Writer機能

        /// <summary>
        /// Writer挿入コマンドを取得します。
        /// </summary>
        public ICommand WriterImportCommand
        {
            get
            {
                if (this.m_writerImportCommand == null)
                {
                    // 編集実行中でもCommandを発行する
                    this.m_writerImportCommand = new CDtRelayCommand(writerImportExecute, canWriterImportExecute);
                }

                return this.m_writerImportCommand;
            }
        }

        /// <summary>
        /// Passes the file path and name from the arguments to the current mode's WriterImport.
        /// There is no catch here, so failures propagate to the caller after the command is logged.
        /// </summary>
        private void writerImportExecute(object parameter)
        {
            try
            {
                // Precondition: the parameter must be ImportCommandArgs. Otherwise args is null
                // and the next line throws.
                ImportCommandArgs args = parameter as ImportCommandArgs;
                m_CommonStatusViewModel.ModeManager.CurrentEditingMode.WriterImport(args.ImportFilePath, args.ImportFileName);
            }
            finally
            {
                // Logging runs in finally, so the command is logged whether the import succeeded
                // or threw.
                CDtDefines.Logger.LogCommand(typeof(CDtCommonEditCommands).Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null, new object[] { });
            }
        }

        private bool canWriterImportExecute(object parameter)
        {
            // Availability comes from the status view model's CanImport rather than from the
            // editing mode's CanImport used by the file imports.
            return m_CommonStatusViewModel.CanImport();
        }

        #endregion Writer機能

        #region コンストラクター

        /// <summary>
        /// 共通編集コマンドクラスのデフォルトコンストラクター。
        /// </summary>
        /// <param name="commonStatusViewModel">Commonステータスビュー モデル。</param>
        /// <param name="undoRedoManager">元に戻す/やり直す管理。</param>
        /// <param name="utility">ユーティリティ。</param>
        internal CDtCommonEditCommands(CDtCommonStatusViewModel commonStatusViewModel, CDtUndoRedoManager undoRedoManager, Selnevel.elroVo.Editor.Integrate.Common.CDtUtility utility)
        {
            // Only stores the dependencies. No commands are built here, so each one is created
            // with these objects on its first property read.
            this.m_CommonStatusViewModel = commonStatusViewModel;
            this.m_undoManager = undoRedoManager;
            this.m_Utility = utility;
        }
        #endregion

    }
}
