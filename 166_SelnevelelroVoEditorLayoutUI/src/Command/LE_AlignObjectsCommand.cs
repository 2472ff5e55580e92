using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Aligns the selected objects.
    /// </summary>
    public class LE_AlignObjectsCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Class ID
        /// </summary>
        private const int CLASS_ID = 32;

        /// <summary>
        /// Method ID
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Cast to int, these values become the method code next to CLASS_ID 32.
            /// </summary>
            LE_AlignObjectsCommand,
            Do,
            UndoAction,
            RedoAction
        }

        /// <summary>
        /// Page Index
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Total Object Indexes
        /// </summary>
        private List<int> objectIndexes;

        /// <summary>
        /// PDF Model
        /// </summary>
        private CDtPDFModel pdfModel;

        /// <summary>
        /// Task Scheduler of the document model.
        /// </summary>
        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// EditModeKey
        /// </summary>
        private string editModeKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_AlignObjectsCommand"/> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="objectIndexes">The object indexes.</param>
        /// <param name="pdfModel">The PDF model.</param>
        /// <param name="documentViewModel">The document view model.</param>
        /// <param name="editModeKey">The edit mode key.</param>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_AlignObjectsCommand(int pageIndex, IList<int> objectIndexes, 
            CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey) : base(editModeKey, documentViewModel)
        {
            try
            {

                this.pageIndex = pageIndex;
                // The cast requires callers to pass a List<int>. Any other IList<int>, such as an
                // array, throws InvalidCastException, which is logged and rethrown as
                // LE_Exception.
                this.objectIndexes = (List<int>)objectIndexes;
                this.pdfModel = pdfModel;

                // The edit, undo and redo all share the document model's scheduler.
                taskScheduler = (documentViewModel as CDtOutputDocumentViewModel).DocumentModel.TaskScheduler;

                this.editModeKey = editModeKey;

                InitializeUndoRedo(new Func<CDtUndoRedoEditResult>(undo), new Func<CDtUndoRedoEditResult>(redo));

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, (int)Method_ID.LE_AlignObjectsCommand, e);
                LE_Defines.LogErrorException(le_e);
                throw le_e;
            }
        }

        #region Public Methods

        /// <summary>
        /// Executes the command on the task scheduler.
        /// </summary>
        /// <param name="i_parameter">The command arguments.</param>
        /// <returns>
        /// Always null.
        /// </returns>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            try
            {

                // The argument must be LE_AlignObjectsEventArgs for taskAction's cast to work.
                LE_AlignObjectsEventArgs args = i_parameter as LE_AlignObjectsEventArgs;
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, 
                    (int)Method_ID.Do, e);
                LE_Defines.LogErrorException(le_e);

                throw le_e;
            }

            // DoAction returns no result; only undo and redo do.
            return null;

        }      

        /// <summary>
        /// Undo.
        /// </summary>
        /// <returns>Undo action.</returns>
        /// <exception cref="LE_Exception">Exception occured</exception>
        private CDtUndoRedoEditResult undo()
        {
            try
            {

                Action undo = new Action(() =>
                {
                    pdfModel.GetPdfCommonIF().Undo();
                });

                CDtModelTaskFactory.RunNew(taskScheduler, undo);

                // ToArray gives each result its own copy of the indexes. Undo and redo report the
                // same objects.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, objectIndexes.ToArray());

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, e);
                LE_Defines.LogErrorException(le_e);
                le_e.HandleException();

                // A bare throw rethrows the original exception after HandleException, not the
                // LE_Exception.
                throw;
            }

        }

        /// <summary>
        /// Redo.
        /// </summary>
        /// <returns>Redo action.</returns>
        /// <exception cref="LE_Exception">Exception occured</exception>
        private CDtUndoRedoEditResult redo()
        {
            try
            {

                Action redo = new Action(() =>
                {
                    pdfModel.GetPdfCommonIF().Redo();
                });

                CDtModelTaskFactory.RunNew(taskScheduler, redo);

                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, objectIndexes.ToArray());

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, (int)Method_ID.RedoAction, e);
                LE_Defines.LogErrorException(le_e);
                le_e.HandleException();

                throw;
            }
        }

        #endregion    

        /// <summary>
        /// Aligns the objects on the model.
        /// </summary>
        private void taskAction(object i_args)
        {
            LE_AlignObjectsEventArgs args = i_args as LE_AlignObjectsEventArgs;
            // The index list is passed as given, with no array copy, so later changes by the
            // caller can reach the model.
            pdfModel.GetPdfObjectIF().AlignObjects(args.PageIndex, args.ObjectIndexes, args.AlignmentType);
            // The page is refreshed after every alignment call.
            pdfModel.UpdatePage(args.PageIndex);
        }
    }
}
