/*
 * Provides the undo/redo command for the variable editing area, registered under the variable mode
 * key. The constructor hands the private undo and redo methods to the base class as delegates, so
 * the base class decides when they run. DoAction closes the current undo/redo group, and undo and
 * redo call the edit interface's Undo and Redo. All three run that call as an action through
 * CDtModelTaskFactory.RunNew on the document model's TaskScheduler and wrap the outcome in a
 * CDtUndoRedoVariableEditResult. Each logs its entry, and logs its exit with the result in a
 * finally block.
 */
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// 可変領域中のUndo/Redo Commandクラス
    /// </summary>
    class CDtUndoRedoVariableEditCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// 可変コントロール
        /// </summary>
        CDtVariableEditIF m_VariableEditIF = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="documentViewModel"></param>
        /// <param name="variableEditIF"></param>
        internal CDtUndoRedoVariableEditCommand(CDtDocumentViewModel documentViewModel, CDtVariableEditIF variableEditIF)
            : base(CDtVariableEditorDefines.VARIABLE_MODE_KEY, documentViewModel)
        {
            // The edit interface is stored before the delegates are handed to the base class, so
            // the field is in place before either delegate could run.
            this.m_VariableEditIF = variableEditIF;

            // undo redo delegate
            Func<CDtUndoRedoEditResult> undoDelegate = new Func<CDtUndoRedoEditResult>(undo);
            Func<CDtUndoRedoEditResult> redoDelegate = new Func<CDtUndoRedoEditResult>(redo);
            base.InitializeUndoRedo(undoDelegate, redoDelegate);
        }

        /// <summary>
        /// 「行っている」処理を行います。
        /// </summary>
        /// <param name="i_parameter">パラメタ</param>
        /// <returns>実行後の戻り値</returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            bool edited = false;
            CDtUndoRedoVariableEditResult result = null;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // The lambda writes into the captured local edited, which keeps its initial false
                // unless EndUndoRedoGroup has run and returned true.
                Action action = () =>
                {
                    edited = this.m_VariableEditIF.EndUndoRedoGroup();
                };

                // Undo/Redoグループ終了のTask化
                CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)this.DocumentViewModel).DocumentModel.TaskScheduler, action);

                // edited is read right after RunNew returns, so the result reflects the group end
                // only if the action has run by then.
                result = new CDtUndoRedoVariableEditResult(base.ModeKey, edited);

                return result;
            }
            finally
            {
                // This runs on success and on exception; after an exception result is still null
                // and is logged that way.
                CDtVariableEditorDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// 元に戻す場合の処理を行います。
        /// </summary>
        /// <returns>実行後の戻り値</returns>
        private CDtUndoRedoEditResult undo()
        {
            CDtUndoRedoVariableEditResult result = null;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtVariableLibUndoRedoResult variableLibResult = null;

                Action action = () =>
                {
                    // Undo処理をTask化
                    variableLibResult = this.m_VariableEditIF.Undo();
                };

                // The view model must be a CDtOutputDocumentViewModel, otherwise the cast throws
                // InvalidCastException before the undo runs.
                CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)this.DocumentViewModel).DocumentModel.TaskScheduler, action);

                // Edited is always passed as true here; the library result supplies the command
                // results and pages to update, and it must not be null because the constructor
                // reads its members.
                result = new CDtUndoRedoVariableEditResult(base.ModeKey, true, variableLibResult);

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "result={0}", result);
            }
        }

        /// <summary>
        /// やり直しの場合処理を行います。
        /// </summary>
        /// <returns>実行後の戻り値</returns>
        private CDtUndoRedoEditResult redo()
        {
            CDtUndoRedoVariableEditResult result = null;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtVariableLibUndoRedoResult variableLibResult = null;

                Action action = () =>
                {
                    //Redo処理をTask化
                    variableLibResult = this.m_VariableEditIF.Redo();
                };

                // The same cast and task path as undo applies, with Redo as the action.
                CDtModelTaskFactory.RunNew(((CDtOutputDocumentViewModel)this.DocumentViewModel).DocumentModel.TaskScheduler, action);

                // As in undo, Edited is fixed to true and the library result must be non-null.
                result = new CDtUndoRedoVariableEditResult(base.ModeKey, true, variableLibResult);

                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "result={0}", result);
            }
        }
    }
}
