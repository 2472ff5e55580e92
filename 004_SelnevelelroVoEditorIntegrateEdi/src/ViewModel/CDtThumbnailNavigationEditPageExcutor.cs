/*
 * Exposes the page-editing commands of the thumbnail editor (rotate, copy, cut and select all) as
 * lazily created ICommand properties, each pairing a private execute method with a can-execute
 * method. All of them read the shared CommonStatusViewModel, Utility and UndoRedoManager from the
 * CDtEditorParameter passed to the constructor, at the moment they run. Rotation runs an undoable
 * command, then updates the view state; if that update fails it undoes the command, and only a
 * fully successful command goes onto the undo/redo stack. Copy and cut hand the work to
 * CDtCopyPastePageExcutor behind a wait cursor and logging, while select all builds the full page
 * index list itself.
 */
#region using

using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.ImageModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Microsoft.Win32;
using System;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;

#endregion using

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// サムネイルエディタのコマンド ハンドラクラス
    /// </summary>
    public class CDtThumbnailNavigationEditPageExcutor
    {
        #region constractors

        /// <summary>
        /// Being private, this constructor keeps outside code from creating an instance without the
        /// editor parameter that every command depends on.
        /// </summary>
        private CDtThumbnailNavigationEditPageExcutor()
        {
        }

        /// <summary>
        ///     コンテキスト上操作ユーティリティ（各種状態更新クラス）
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        ///     コマンド ハンドラー
        /// </summary>
        /// <param name="i_editorParameter">エディタパラメータ</param>
        public CDtThumbnailNavigationEditPageExcutor(CDtEditorParameter i_editorParameter)
        {
            // The reference is not checked for null here, so a null argument only fails later,
            // when a command property or handler first reads it.
            m_editorParameter = i_editorParameter;
        }

        #endregion constractors

        #region Rotate Page

        /// <summary>
        ///     回転リレーコマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_rotateSelectedPagesCommand;

        /// <summary>
        ///     ページ回転コマンド
        /// </summary>
        /// <remarks>Command Parameter：DtRotateAngle</remarks>
        public ICommand RotateSelectedPagesCommand
        {
            get
            {
                // The command is created on the first get and the same instance is returned
                // afterwards, so every binding shares one command object.
                if (m_rotateSelectedPagesCommand == null)
                {
                    // The rotate command uses CDtEditDocumentRelayCommand, whereas copy, cut and
                    // select all use CDtEditPageRelayCommand; each is given the shared
                    // CommonStatusViewModel.
                    m_rotateSelectedPagesCommand = new CDtEditDocumentRelayCommand(
                        rotateSelectedPagesExecute, canRotateSelectedPagesExecute, m_editorParameter.CommonStatusViewModel);
                }

                return m_rotateSelectedPagesCommand;
            }
        }


        /// <summary>
        ///     ページを回転するコマンド
        /// </summary>
        /// <param name="parameter">DtRotateAngle 列挙体の値</param>
        private void rotateSelectedPagesExecute(object parameter)
        {
            // This is a direct unboxing cast, so the command parameter must be a boxed
            // DtRotateAngle; null or any other type throws here, before anything is changed.
            DtRotateAngle rotateAngle = (DtRotateAngle)parameter;

            // DtRotateAngle.None returns before a command is built, so no message is shown and
            // nothing is added to the undo stack.
            if (rotateAngle == DtRotateAngle.None)
            {
                return;
            }

            // The command is created outside the try block so the recovery Undo and the final
            // AddCommand can use it; it captures the current editing mode key and document view
            // model as they are now.
            CDtUndoRedoRotatePageCommand command = new CDtUndoRedoRotatePageCommand(
                m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingModeKey,
                m_editorParameter.CommonStatusViewModel.DocumentViewModel);

            bool bComExecResult = true; // Commandの実行結果
            CDtUndoRedoEditResult commnadResult = null;
            try
            {
                // The arguments take the selection as it is at execution time, so the pages
                // rotated are whatever is selected when the command fires.
                CDtRotatePageArgs args = new CDtRotatePageArgs(
                    m_editorParameter.CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs,
                    rotateAngle);
                commnadResult = command.Do(args);
            }
            catch (Exception)
            {
                // Any exception from Do is reduced to this flag, commnadResult stays null, and the
                // state update below is skipped.
                bComExecResult = false; // ercd = NG
            }

            // Three outcomes follow: Do fails (message only), Do succeeds but the update fails
            // (message, then Undo), or both succeed (registered for undo/redo).
            bool bUpStatusResult = false; // 状態更新処理の実行結果
            if (bComExecResult)
            {
                try
                {
                    // 状態更新を行う(ページ情報、ドキュメントクラス、コンテキスト)
                    CDtCommandViewModelUpdaterManager.Do(m_editorParameter.CommonStatusViewModel, commnadResult);
                    bUpStatusResult = true;
                }
                catch (Exception)
                {
                    //ここでは自動リカバリを行わない.
                    //上位のValueConvertやUserActionProcessorクラスなどで処理を行う.
                }
            }

            // 処理の途中で失敗した場合はエラーメッセージを表示する
            if (!bComExecResult || !bUpStatusResult)
            {
                // The message appears for either failure and is shown before any recovery Undo is
                // attempted.
                CDtMessageBox.ShowMessageBox("MG_ITE_0119", CDtMessageBox.FormatErrorCode("ITE", (int)IntegrateErrorCodes.Command_RotatePageCommand));
            }

            // Commandは実行できたが、状態更新時にエラーの場合はCommandのリカバリ処理を行う
            if (bComExecResult && !bUpStatusResult)
            {
                bool fRecoverResult = true;
                try
                {
                    // Undo reverts the document change so that it matches the view state that
                    // failed to update; the command is then not registered.
                    command.Undo();
                }
                catch (Exception)
                {
                    fRecoverResult = false;
                }

                // リカバリ処理でエラーの場合はシステム不整合とする。
                if (!fRecoverResult)
                {
                    // This exception escapes to the caller of the command, after the error message
                    // has already been displayed.
                    throw new CDtStatusInconsistentException("ページ回転処理でリカバリできない例外が発生しました.", null);
                }
            }

            // Undo/Redo用スタックに登録させる
            if (bComExecResult && bUpStatusResult)
            {
                // Only when both Do and the state update succeed is the command kept for
                // undo/redo.
                m_editorParameter.UndoRedoManager.AddCommand(command);
            }
        }

        /// <summary>
        ///     ページを回転できるか判定するコマンド
        ///     選択ページが存在する
        ///     且つ、選択ページに編集不可は存在しないときに実行可能（True）
        /// </summary>
        /// <param name="parameter">DtRotateAngle 列挙体の値</param>
        private bool canRotateSelectedPagesExecute(object parameter)
        {
            // Rotation is allowed only when the selection is non-null and non-empty, PageEdit is
            // not disabled in the current mode, and every selected page has the Redo flag in
            // PossibleEdit; e.g. selection {0, 2} where page 2 lacks the flag gives false.
            bool fResult = false;

            if (m_editorParameter.CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs != null &&
                m_editorParameter.CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs.Count > 0 &&
                !m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.PageEdit))
            {
                fResult = true;

                // Pages is indexed directly with each selected index, so the selection must hold
                // only valid page indices; the loop stops at the first page that fails.
                foreach (int index in m_editorParameter.CommonStatusViewModel.DocumentViewModel.SelectedPageIndexs)
                {
                    if (!m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages[index].PossibleEdit.HasFlag(DtPagePossibleEdit.Redo))
                    {
                        fResult = false;
                        break;
                    }
                }
            }

            return fResult;
        }

        #endregion Rotate Page

        #region Copy Page

        /// <summary>
        ///     コピーリレーコマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_copyCommand;

        /// <summary>
        ///     サムネイルエディタ：コピー実行コマンド
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                if (m_copyCommand == null)
                {
                    m_copyCommand = new CDtEditPageRelayCommand(copyExecute, canCopyExecute, m_editorParameter.CommonStatusViewModel);
                }
                return m_copyCommand;
            }
        }

        /// <summary>
        ///     ページコピーコマンド
        /// </summary>
        /// <param name="parameter">未使用パラメータ</param>
        private void copyExecute(object parameter)
        {
            try
            {
                // The start log records the method name and the command parameter; the matching
                // end log is written in finally.
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);
                // The wait cursor set here is cleared in finally on every path, including the
                // early return after a copy failure.
                Mouse.OverrideCursor = Cursors.Wait;
                // copy pages
                try
                {
                    // This inner catch takes every exception from the clipboard copy, including
                    // OutOfMemoryException, shows the copy error and returns; the outer handlers
                    // therefore only see exceptions from the logging or cursor code.
                    CDtCopyPastePageExcutor.CopyPagesToClipboard(
                        m_editorParameter.CommonStatusViewModel, m_editorParameter.Utility);
                }
                catch (System.Exception)
                {
                    //ページコピーコマンドの実行に失敗しました。
                    CDtMessageBox.ShowMessageBox("MG_ITE_0127", CDtMessageBox.FormatErrorCode("ITE", (int)IntegrateErrorCodes.Command_EditPageCommand));
                    return;
                }
            }
            catch (System.OutOfMemoryException ex)
            {
                // OutOfMemoryException is logged and rethrown, while any other exception is logged
                // and swallowed.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                // The cursor is reset only when an override is set, which restores the default
                // cursor.
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     ページコピーコマンドの実行可否判定
        /// </summary>
        /// <param name="parameter">未使用パラメータ</param>
        private bool canCopyExecute(object parameter)
        {
            bool canExecute = true;

            if (canExecute)
            {
                // The result depends entirely on CDtCopyPastePageExcutor.CanCopyPages.
                canExecute = CDtCopyPastePageExcutor.CanCopyPages(m_editorParameter.CommonStatusViewModel);
            }
            return canExecute;
        }

        #endregion Copy Page

        #region Cut Page

        /// <summary>
        ///     切取リレーコマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_cutCommand;

        /// <summary>
        ///     サムネイルエディタ：範囲指定切取コマンド
        /// </summary>
        public ICommand CutCommand
        {
            get
            {
                if (m_cutCommand == null)
                {
                    m_cutCommand = new CDtEditPageRelayCommand(cutExecute, canCutExecute, m_editorParameter.CommonStatusViewModel);
                }
                return m_cutCommand;
            }
        }

        /// <summary>
        ///     ページ範囲指定切取コマンド
        /// </summary>
        /// <param name="parameter">未使用パラメータ</param>
        private void cutExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);
                // Unlike copy, cut has no inner catch, so a failure in CutPages is only logged and
                // shows no message box; OutOfMemoryException is still rethrown.
                Mouse.OverrideCursor = Cursors.Wait;

                // cut pages
                CDtCopyPastePageExcutor.CutPages(
                    m_editorParameter.CommonStatusViewModel, m_editorParameter.Utility);
            }
            catch (System.OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     範囲指定切取の実行可否判定
        /// </summary>
        /// <param name="parameter">未使用パラメータ</param>
        private bool canCutExecute(object parameter)
        {
            bool canExecute = true;

            if (canExecute)
            {
                // The result depends entirely on CDtCopyPastePageExcutor.CanCutPages.
                canExecute = CDtCopyPastePageExcutor.CanCutPages(m_editorParameter.CommonStatusViewModel);
            }

            return canExecute;
        }

        #endregion Cut Page

        #region SelectALL

        /// <summary>
        ///     全ページ選択リレーコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _selectAllCommand;

        /// <summary>
        /// 全ページ選択コマンド
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                if (_selectAllCommand == null)
                {
                    // This constructor call passes an extra false argument that the copy and cut
                    // commands do not pass.
                    _selectAllCommand = new CDtEditPageRelayCommand(
                        selectAllExecute, canSelectAllExecute, m_editorParameter.CommonStatusViewModel, false);
                }
                return _selectAllCommand;
            }
        }

        /// <summary>
        /// 全ページを選択するコマンド
        /// </summary>
        /// <param name="parameter"></param>
        private void selectAllExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", parameter);
                // The indices 0 to pageCount-1 are collected, e.g. pageCount 3 gives [0, 1, 2]; a
                // page count of 0 produces an empty selection.
                int pageCount = m_editorParameter.CommonStatusViewModel.DocumentViewModel.PageCount;
                List<int> selectPages = new List<int>(pageCount);
                for (int i = 0; i < pageCount; i++)
                {
                    selectPages.Add(i);
                }
                // null is passed as the first argument, and the full index list is passed as the
                // selection.
                m_editorParameter.CommonStatusViewModel.DocumentViewModel.SetCurrentAndSelectPages(null, selectPages);
            }
            finally
            {
                // There is no catch here, so any exception propagates to the caller after the end
                // log is written.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 全ページを選択するコマンドの実行可否判定
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private bool canSelectAllExecute(object parameter)
        {
            bool retVal = false;
            // Only the presence of the view models is checked, so select all stays enabled
            // whatever the page count or the editing mode.
            if(m_editorParameter.CommonStatusViewModel != null && m_editorParameter.CommonStatusViewModel.DocumentViewModel != null)
            {
                retVal = true;
            }

            return retVal;
        }
        #endregion //SelectALL
    }
}
