/*
 * Changes the font size of selected edit texts on a PDF page as an undoable edit, in the same way
 * as the font-name command. The constructor captures the page, indexes, model and scheduler and
 * registers undo and redo. DoAction schedules taskAction with LE_SetEditTextFontSizeEventArgs.
 * taskAction skips a single text whose size already matches; otherwise it applies the size, stores
 * the model's success flag in IsSuccessEdit, and refreshes the page. Undo and redo call the
 * model's Undo and Redo and report the page and indexes captured at construction.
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
    public class LE_SetEditTextFontSizeCommand : CDtUndoRedoEditPageCommand
    {
        private const int CLASS_ID = 52;
        enum Method_ID
        {
            LE_SetEditTextFontSizeCommand,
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
        /// Written only when a size is applied. A skipped run keeps the earlier value, which is
        /// false on a new command.
        /// </summary>
        internal bool IsSuccessEdit { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_SetEditTextFontSizeCommand(int pageIndex, int[] textIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            try
            {
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.textIndexes = textIndexes;
                this.pdfModel = pdfModel;
                // Requires a CDtOutputDocumentViewModel; any other type fails the cast here and is
                // rethrown as an LE_Exception.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;

                InitializeUndoRedo(undo, redo);
            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.LE_SetEditTextFontSizeCommand, e, true);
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
                LE_SetEditTextFontSizeEventArgs args = i_parameter as LE_SetEditTextFontSizeEventArgs;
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
                // Rethrows the original exception after logging and handling the wrapper.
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
            LE_SetEditTextFontSizeEventArgs args = i_args as LE_SetEditTextFontSizeEventArgs;
            double? oldFontSize;

            // Null stands for no known current size. A value is filled in only in single-text mode
            // with exactly one index.
            oldFontSize = null;
            if ((args.IsSingleText) && (args.TextIndexes.Count == 1))
            {
                // 文字サイズ取得
                oldFontSize = this.pdfModel.GetPdfObjectIF().GetEditTextFontSize(args.PageIndex, args.TextIndexes[0]);
            }

            // 単一テキスト選択時に同じ文字サイズの場合は処理を行わない
            if ((!args.IsSingleText) || (!args.FontSize.Equals(oldFontSize)))
            {
                // FontSize.Equals receives the nullable as an object. A null oldFontSize boxes to
                // null and never compares equal, so in single-text mode with two or more indexes
                // the size is always applied. Example: one text at 12.0; requesting 12.0 skips the
                // call, while 10.5 applies it. In multi-text mode the size is applied without
                // reading the current one.
                this.IsSuccessEdit = this.pdfModel.GetPdfObjectIF().SetEditTextFontSize(
                    args.PageIndex, args.TextIndexes.ToArray(), args.FontSize);
                // Refreshes the page only after an applied change.
                this.pdfModel.UpdatePage(args.PageIndex);
            }
        }
    }
}
