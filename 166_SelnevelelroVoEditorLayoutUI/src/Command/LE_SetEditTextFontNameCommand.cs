/*
 * Changes the font name of selected edit texts on a PDF page as an undoable edit. The constructor
 * captures the page, text indexes and model, takes the task scheduler from the document view
 * model, and registers undo and redo. DoAction schedules taskAction with
 * LE_SetEditTextFontNameEventArgs. taskAction skips the change when a single selected text already
 * has the requested font; otherwise it applies the name, stores the model's success flag in
 * IsSuccessEdit, and refreshes the page. Undo and redo call the model's Undo and Redo and report
 * the page and indexes captured at construction.
 */
using System;
using System.Linq;
using System.Windows.Controls.Ribbon.Primitives;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DocumentModel.Common.Tasks;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_SetEditTextFontNameCommand : CDtUndoRedoEditPageCommand
    {
        private const int CLASS_ID = 51;
        enum Method_ID
        {
            LE_SetEditTextFontNameCommand,
            Do,
            UndoAction,
            RedoAction,
        }

        private int pageIndex;
        private int[] textIndexes;
        private string editModeKey;
        private CDtPDFModel pdfModel;
        private CDtModelTaskScheduler taskScheduler;
        /// <summary>
        /// Set only when taskAction applies a change. A skipped run leaves the previous value in
        /// place, which is false on a new command.
        /// </summary>
        internal bool IsSuccessEdit { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_SetEditTextFontNameCommand(int pageIndex, int[] textIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            try
            {
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.textIndexes = textIndexes;
                this.pdfModel = pdfModel;
                // The view model must be a CDtOutputDocumentViewModel; otherwise the cast fails
                // and the error is logged and rethrown as an LE_Exception.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;

                InitializeUndoRedo(undo, redo);
            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.LE_SetEditTextFontNameCommand, e, true);
                LE_Defines.LogErrorException(ex);
                throw ex;
            }
            finally
            {
                // Nothing
            }
        }

        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            try
            {
                LE_SetEditTextFontNameEventArgs args = i_parameter as LE_SetEditTextFontNameEventArgs;
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);
            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.Do, e, true);
                LE_Defines.LogErrorException(ex);
                throw ex;
            }
            finally
            {
                // Nothing
            }
            return null;
        }

        private CDtUndoRedoEditResult undo()
        {
            try
            {
                Action function = () =>
                {
                    this.pdfModel.GetPdfCommonIF().Undo();
                };
                CDtModelTaskFactory.RunNew(this.taskScheduler, function);

                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, textIndexes);

            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.UndoAction, e, true);
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
                // Rethrows the original exception once the wrapper has been logged and handled.
                throw;
            }
            finally
            {
                // nothing
            }
        }

        private CDtUndoRedoEditResult redo()
        {
            try
            {
                Action function = () => { this.pdfModel.GetPdfCommonIF().Redo(); };
                CDtModelTaskFactory.RunNew(this.taskScheduler, function);
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, textIndexes);
            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.RedoAction, e, true);
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
                throw;
            }
            finally
            {
                // nothing
            }
        }

        private void taskAction(object i_args)
        {
            LE_SetEditTextFontNameEventArgs args = i_args as LE_SetEditTextFontNameEventArgs;
            // The comparison value stays empty unless exactly one text is selected in single-text
            // mode.
            string oldFontName = string.Empty;

            // When IsSingleText is true but two or more indexes are given, no current name is
            // read, so any non-empty requested name is applied.
            if ((args.IsSingleText) && (args.TextIndexes.Count == 1))
            {
                // フォント名取得
                oldFontName = this.pdfModel.GetPdfObjectIF().GetEditTextFontName(args.PageIndex, args.TextIndexes[0]);
            }

            // 単一テキスト選択時にフォント名が同じ場合は処理を行わない
            if ((!args.IsSingleText) || ((!string.IsNullOrEmpty(args.FontName)) && (!args.FontName.Equals(oldFontName))))
            {
                // Reached in two cases. In multi-text mode the name is applied even if it is null
                // or empty. In single-text mode it is applied only when it is non-empty and
                // differs from the current name. Example: one text in font A; requesting A skips
                // the call and keeps IsSuccessEdit unchanged, while requesting B sets it. An empty
                // name in single-text mode is always skipped.
                this.IsSuccessEdit = this.pdfModel.GetPdfObjectIF().SetEditTextFontName(
                    args.PageIndex, args.TextIndexes.ToArray(), args.FontName);
                // The page is refreshed only after an applied change, so a skipped request leaves
                // it untouched.
                this.pdfModel.UpdatePage(args.PageIndex);
            }
        }
    }
}
