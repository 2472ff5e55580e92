/*
 * Implements an undoable command that replaces the text of one text object on a PDF page and sets
 * its font name, size, color, bold and italic. DoAction schedules taskAction, which writes the
 * text, keeps the font name the model returns, refreshes the page and counts the page's objects.
 * That count is compared with the count given at construction, and the result decides whether redo
 * reselects the edited object or returns a page-only result. DoAction also replaces textIndex with
 * the first target group object, which becomes the selection that undo and redo report.
 */
using System;
using System.Collections.Generic;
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
    public  class LE_SetEditTextStringCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Combined with Method_ID in each LE_Exception, so that logs identify this class.
        /// </summary>
        private const int CLASS_ID = 54;

        private int pageIndex;
        private int textIndex;
        /// <summary>
        /// Group object indexes; when the array is non-empty, its first entry replaces textIndex
        /// after DoAction.
        /// </summary>
        private int[] targetGroupObjects;

        private string editModeKey;

        private CDtPDFModel pdfModel;
        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// Object count on the page before the edit, supplied by the caller; redo compares it with
        /// objCountAfterEditing.
        /// </summary>
        private int objCountBeforeEditing;
        /// <summary>
        /// Set by taskAction from the page's object list after the edit; it stays 0 until that task
        /// has run.
        /// </summary>
        private int objCountAfterEditing;

        /// <summary>
        /// Font name returned by SetEditTextString; it stays null until taskAction has run.
        /// </summary>
        private string editedTextFontName;

        /// <summary>
        /// MessageId 4 is documentViewModel, the fifth parameter, which is cast below.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4")]
        public LE_SetEditTextStringCommand(int pageIndex, int textIndex, int[] targetGroupObjects, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey, int objCountBeforeEditing)
            : base(editModeKey, documentViewModel)
        {
            try
            { 
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.textIndex = textIndex;
                this.targetGroupObjects = targetGroupObjects;
                this.pdfModel = pdfModel;
                // Any view model other than CDtOutputDocumentViewModel throws here, and the catch
                // wraps it.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;
                this.objCountBeforeEditing = objCountBeforeEditing;
                base.InitializeUndoRedo(this.undo, this.redo);
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.LE_SetEditTextStringCommand, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
            }
        }

        /// <summary>
        /// コマンド実行
        /// コマンドパラメータの型はLE_SetEditTextStringEventArgsです。
        /// </summary>
        /// <param name="i_parameter"></param>
        /// <returns></returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            try
            { 
                // The parameter must be an LE_SetEditTextStringEventArgs; any other type becomes
                // null, and taskAction then fails when it reads args.
                var param = i_parameter as LE_SetEditTextStringEventArgs;
                CDtModelTaskFactory.RunNew(this.taskScheduler, this.taskAction, param);
            
                return null;
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.Do, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
	        }
            finally
            {
                // Runs even when scheduling throws. Example: textIndex 5 with targetGroupObjects
                // {2, 7} makes undo and redo select {2}; a null or empty array keeps 5.
                if (this.targetGroupObjects != null && this.targetGroupObjects.Length > 0)
                {
                    this.textIndex = this.targetGroupObjects[0];
                }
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
                Action action = new Action(
                    () =>
                    {
                        this.pdfModel.GetPdfCommonIF().Undo();
                    }
                );

                CDtModelTaskFactory.RunNew(this.taskScheduler, action);

                // Selects textIndex, which DoAction may already have replaced with the first group
                // object.
                return new LE_UndoRedoCommandResult(this.editModeKey, this.pageIndex, new int[] { this.textIndex });
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, ex, true);
                LE_Defines.LogErrorException(re);
                // Logs the wrapper and lets it handle itself, then rethrows the original exception
                // rather than the wrapper.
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

                Selnevel.elroVo.Editor.Layout.UI.Command.LE_UndoRedoCommandResult retValue = null;

                // Uses the counts recorded around the original edit, not a recount after this
                // redo. Example: 10 objects before and 10 after reselects textIndex; 10 before and
                // 12 after returns a result with no selection.
                if (this.objCountBeforeEditing == this.objCountAfterEditing)
                {
                    retValue = new LE_UndoRedoCommandResult(this.editModeKey, this.pageIndex, new int[] { this.textIndex });
                }
                else
                {
                    // This constructor leaves the selection null, so GetSelectObjectIndexes on
                    // this result returns null.
                    retValue = new LE_UndoRedoCommandResult(this.editModeKey, this.pageIndex);
                }
                
                return retValue;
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
        /// テキスト編集を行う。
        /// </summary>
        /// <param name="i_args"></param>
        private void taskAction(object i_args)
        {
            // Precondition: i_args is the LE_SetEditTextStringEventArgs passed from DoAction.
            LE_SetEditTextStringEventArgs args = i_args as LE_SetEditTextStringEventArgs;
            // Only the first entry of TextIndexes is edited, so that list needs at least one
            // entry, and TargetGroupObjects must not be null because ToArray is called on it.
            this.editedTextFontName = this.pdfModel.GetPdfObjectIF().SetEditTextString(args.PageIndex, args.TextIndexes[0], args.Text, args.FontName, args.FontSize, args.FontColor, args.IsFontBold, args.IsFontItalic, args.TargetGroupObjects.ToArray());
            this.pdfModel.UpdatePage(args.PageIndex);

            // Objects are counted after the page refresh; the count is kept for the comparison in
            // redo.
            IList<Tuple<PdfElementType, Rect>> objectInfos = this.pdfModel.GetPdfObjectIF().GetObjectInfos(args.PageIndex);
            this.objCountAfterEditing = objectInfos.Count;
        }

        public string EditedTextFontName
        {
            get { return this.editedTextFontName;}
        }

        /// <summary>
        /// Values are cast to int for LE_Exception, so their order (constructor 0, Do 1, UndoAction
        /// 2, RedoAction 3) fixes the logged method ids.
        /// </summary>
        private enum Method_ID
        {
            LE_SetEditTextStringCommand,
            Do,
            UndoAction,
            RedoAction,
        }
    }
}
