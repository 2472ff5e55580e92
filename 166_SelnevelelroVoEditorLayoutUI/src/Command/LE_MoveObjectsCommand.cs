/*
 * Moves selected objects on one PDF page as an undoable edit, with every model call run on the
 * document model's task scheduler. The constructor stores the page, object indexes and model,
 * takes the scheduler from the view model, and registers undo and redo with the base class.
 * DoAction then schedules taskAction with the LE_MoveObjectsEventArgs it is given. taskAction
 * moves the objects by the X and Y displacement and refreshes the page. Undo and redo call the
 * model's own Undo and Redo and report the page and indexes captured at construction.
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
    public class LE_MoveObjectsCommand : CDtUndoRedoEditPageCommand
    {
        enum Method_ID
        {
            LE_MoveObjectsCommand,
            Do,
            UndoAction,
            RedoAction,
        }

        /// <summary>
        /// The new modifier hides the inherited CLASS_ID, so each LE_Exception raised in this class
        /// carries this value together with a Method_ID ordinal.
        /// </summary>
        private static new int CLASS_ID = 47;

        private int pageIndex;
        /// <summary>
        /// These indexes are fixed at construction, and undo and redo report them rather than the
        /// indexes carried in the DoAction arguments.
        /// </summary>
        private int[] objectIndexes;
        private string editModeKey;
        private CDtPDFModel pdfModel;
        private CDtModelTaskScheduler taskScheduler;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_MoveObjectsCommand(int pageIndex, int[] objectIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            :base(editModeKey, documentViewModel)
        {
            try
            {
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.objectIndexes = objectIndexes;
                this.pdfModel = pdfModel;
                // The cast requires the view model to be a CDtOutputDocumentViewModel. Any other
                // type throws here, and the error is wrapped, logged and rethrown as an
                // LE_Exception below.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;
                
                // Hands the private undo and redo methods to the base class; this is the only
                // place they are referenced.
                InitializeUndoRedo(undo, redo);
            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.LE_MoveObjectsCommand, e, true);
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
                // A parameter of any other type becomes null here and is passed on to taskAction
                // as null.
                LE_MoveObjectsEventArgs args = i_parameter as LE_MoveObjectsEventArgs;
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
            // DoAction never returns a result object; the page changes only through the scheduled
            // taskAction.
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

                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, objectIndexes);

            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.UndoAction, e, true);
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
                // A bare throw rethrows the original exception, so callers of undo see the
                // underlying error after it has been logged and handled as an LE_Exception. The
                // constructor and DoAction throw the wrapper instead.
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
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, objectIndexes);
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
            LE_MoveObjectsEventArgs args = i_args as LE_MoveObjectsEventArgs;
            // ToArray copies the index list into the array that MoveObjects takes. UpdatePage
            // follows so that the page reflects the moved objects.
            this.pdfModel.GetPdfObjectIF().MoveObjects(
                args.PageIndex, args.ObjectIndexes.ToArray(), args.X_Displacement, args.Y_Displacement);
            this.pdfModel.UpdatePage(args.PageIndex);
        }
    }
}
