/*
 * Implements an undoable command that changes the font style of text objects on one PDF page. The
 * constructor stores the page, the indexes and the model, takes the task scheduler from the
 * document view model, and registers undo and redo with the base command. DoAction schedules
 * taskAction with the event args; taskAction applies the style and refreshes the page. Undo and
 * redo schedule the PDF model's own Undo or Redo on the same scheduler. Both return a result
 * naming the page and the text indexes captured at construction.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public  class LE_SetEditTextFontStyleCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Paired with a Method_ID value in each LE_Exception raised here, so that logged errors
        /// identify this class and method.
        /// </summary>
        private const int CLASS_ID = 53;

        private int pageIndex;
        /// <summary>
        /// Indexes given at construction are used only to build the selection in the undo and redo
        /// results; the edit itself uses the indexes in the event args.
        /// </summary>
        private int[] textIndexes;

        private string editModeKey;

        private CDtPDFModel pdfModel;
        /// <summary>
        /// Scheduler from the output document model; the edit, undo and redo are all run through
        /// it.
        /// </summary>
        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// 属性変更処理に成功したかどうか。
        /// </summary>
        internal bool IsSuccessEdit { get; set; }

        /// <summary>
        /// MessageId 3 is documentViewModel, the fourth parameter, which is cast and dereferenced
        /// below.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_SetEditTextFontStyleCommand(int pageIndex, int[] textIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            // Exceptions from the base constructor happen before this try and are not wrapped;
            // anything thrown below is wrapped in LE_Exception, logged and rethrown as the
            // wrapper.
            try
            { 
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.textIndexes = textIndexes;
                this.pdfModel = pdfModel;
                // Requires a CDtOutputDocumentViewModel; any other view model type throws an
                // InvalidCastException here, and the catch wraps it.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;
                // Registers the private undo and redo methods as this command's undo and redo
                // handlers in the base class.
                base.InitializeUndoRedo(this.undo, this.redo);
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.LE_SetEditTextFontStyleCommand, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
            }
        }

        /// <summary>
        /// コマンド実行
        /// コマンドパラメータの型はLE_SetEditTextFontStyleEventArgsです。
        /// </summary>
        /// <param name="i_parameter"></param>
        /// <returns></returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            try
            { 
                // The parameter must be an LE_SetEditTextFontStyleEventArgs; any other type
                // becomes null here, and the scheduled taskAction then fails when it reads args.
                var param = i_parameter as LE_SetEditTextFontStyleEventArgs;
                CDtModelTaskFactory.RunNew(this.taskScheduler, this.taskAction, param);
            
                // Returns null rather than a result; the outcome of the edit is reported through
                // IsSuccessEdit once taskAction has run.
                return null;
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.Do, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
            }
        }

        /// <summary>
        /// Undo処理
        /// </summary>
        /// <returns></returns>
        private CDtUndoRedoEditResult undo()
        {
            try
            { 
                // Reverts through the PDF model's own undo history, scheduled on the same task
                // scheduler as the edit.
                Action action = new Action(
                    () =>
                    {
                        this.pdfModel.GetPdfCommonIF().Undo();
                    }
                );

                CDtModelTaskFactory.RunNew(this.taskScheduler, action);

                // The result reselects the page and the text indexes fixed at construction.
                return new LE_UndoRedoCommandResult(this.editModeKey, this.pageIndex, this.textIndexes);
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, ex, true);
                LE_Defines.LogErrorException(re);
                // Unlike the constructor and DoAction, this catch lets the wrapper handle itself
                // and then rethrows the original exception, not the wrapper.
                re.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Redo処理
        /// </summary>
        /// <returns></returns>
        private CDtUndoRedoEditResult redo()
        {
            try
            { 
                Action action = new Action(
                    () =>
                    {
                        this.pdfModel.GetPdfCommonIF().Redo();
                    }
                );

                CDtModelTaskFactory.RunNew(this.taskScheduler, action);

                // Gives the same result as undo: the page and the text indexes from construction.
                return new LE_UndoRedoCommandResult(this.editModeKey, this.pageIndex, this.textIndexes);
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.RedoAction, ex, true);
                LE_Defines.LogErrorException(re);
                re.HandleException();
                throw;
            }
        }

        /// <summary>
        /// テキストのフォントスタイルを変更する
        /// </summary>
        /// <param name="i_args"></param>
        private void taskAction(object i_args)
        {
            // Precondition: i_args is the LE_SetEditTextFontStyleEventArgs passed from DoAction;
            // otherwise args is null.
            LE_SetEditTextFontStyleEventArgs args = i_args as LE_SetEditTextFontStyleEventArgs;
            // IsFontBoldChanged and ChangedFontStyleState are passed through unchanged. The
            // model's return value becomes IsSuccessEdit, and the page is refreshed after the call
            // whether or not it succeeded.
            this.IsSuccessEdit = this.pdfModel.GetPdfObjectIF().SetEditTextFontStyle(args.PageIndex, args.TextIndexes.ToArray(), args.IsFontBoldChanged, args.ChangedFontStyleState);
            this.pdfModel.UpdatePage(args.PageIndex);
        }

        /// <summary>
        /// Values are cast to int for LE_Exception, so their order (constructor 0, Do 1, UndoAction
        /// 2, RedoAction 3) fixes the logged method ids.
        /// </summary>
        private enum Method_ID
        {
            LE_SetEditTextFontStyleCommand,
            Do,
            UndoAction,
            RedoAction,
        }
    }
}
