/*
 * Pastes objects from a file into a region of a page as an undoable edit. The constructor captures
 * the page, indexes and model, takes the document's task scheduler, and registers undo and redo.
 * DoAction schedules taskAction with LE_PasteObjectsEventArgs. taskAction asks the model to paste
 * the contents of the file path into the bounds, keeps the indexes the model returns in
 * newlyAddedObjects, and refreshes the page. Undo reports the indexes given at construction, while
 * redo reports the objects the paste created.
 */
using System;
using System.Windows.Controls.Ribbon.Primitives;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DocumentModel.Common.Tasks;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public class LE_PasteObjectsCommand : CDtUndoRedoEditPageCommand
    {
        private const int CLASS_ID = 48;
        enum Method_ID
        {
            LE_PasteObjectsCommand,
            Do,
            UndoAction,
            RedoAction,
        }

        private int pageIndex;
        private int[] objectIndexes;
        private string editModeKey;
        private CDtPDFModel pdfModel;

        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// Replaced by each taskAction run with the result of the model's PasteObjects, and null
        /// until one has run. Read by GetNewlyAddedObjects and by redo.
        /// </summary>
        private int[] newlyAddedObjects;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_PasteObjectsCommand(int pageIndex, int[] objectIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            try
            {
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.objectIndexes = objectIndexes;
                this.pdfModel = pdfModel;
                // Requires a CDtOutputDocumentViewModel. Any other type fails the cast, and the
                // error is logged and rethrown as an LE_Exception.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;

                InitializeUndoRedo(undo, redo);
            }
            catch (Exception e)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID,
                    (int)Method_ID.LE_PasteObjectsCommand, e, true);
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
                LE_PasteObjectsEventArgs args = i_parameter as LE_PasteObjectsEventArgs;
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

        internal int[] GetNewlyAddedObjects()
        {
            // Returns the array reference itself, so callers see whatever the latest taskAction
            // run stored.
            return this.newlyAddedObjects;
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

                // Undo reports the indexes passed to the constructor, not the pasted objects.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, objectIndexes);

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
                // Redo reports newlyAddedObjects instead of objectIndexes. These are the indexes
                // from the last taskAction run; the model's Redo call does not update them.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, this.newlyAddedObjects);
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
            LE_PasteObjectsEventArgs args = i_args as LE_PasteObjectsEventArgs;
            // The returned indexes replace any earlier value. UpdatePage runs after the paste so
            // that the page shows the new objects.
            this.newlyAddedObjects = this.pdfModel.GetPdfObjectIF().PasteObjects(args.PageIndex, args.FilePath, args.Bounds);
            this.pdfModel.UpdatePage(args.PageIndex);
        }
    }
}
