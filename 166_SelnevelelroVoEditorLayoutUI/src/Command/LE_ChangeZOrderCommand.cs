using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Changes the Z order of the selected objects.
    /// </summary>
    public class LE_ChangeZOrderCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Class ID
        /// </summary>
        private const int CLASS_ID = 35;

        /// <summary>
        /// Method ID
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Cast to int, these values become the method code next to CLASS_ID 35.
            /// </summary>
            LE_ChangeZOrderCommand,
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
        private int[] objectIndexes;

        /// <summary>
        /// EditModeKey
        /// </summary>
        private string editModeKey;

        /// <summary>
        /// PDF Model
        /// </summary>
        private CDtPDFModel pdfModel;

        /// <summary>
        /// Task Scheduler of the document model.
        /// </summary>
        private CDtModelTaskScheduler taskScheduler;

        #region New indexes before undo() & After redo()


        /// <summary>
        /// Holds the indexes ChangeZOrder returned. It is null until taskAction has run and is
        /// overwritten on each run.
        /// </summary>
        private int[] newIndexes;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_ChangeZOrderCommand" /> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="objectIndexes">The object indexes.</param>
        /// <param name="pdfModel">The PDF model.</param>
        /// <param name="documentViewModel">The document view model.</param>
        /// <param name="editModeKey">The edit mode key.</param>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_ChangeZOrderCommand(int pageIndex, int[] objectIndexes, 
            CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey) : base(editModeKey, documentViewModel)
        {
            try
            {

                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.objectIndexes = objectIndexes;
                this.pdfModel = pdfModel;

                taskScheduler = (documentViewModel as CDtOutputDocumentViewModel).DocumentModel.TaskScheduler;


                InitializeUndoRedo(new Func<CDtUndoRedoEditResult>(undo), new Func<CDtUndoRedoEditResult>(redo));

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, (int)Method_ID.LE_ChangeZOrderCommand, e);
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

                LE_ChangeZOrderEventArgs args = i_parameter as LE_ChangeZOrderEventArgs;
                // The argument must be LE_ChangeZOrderEventArgs for taskAction's cast to work.
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);


            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, 
                    (int)Method_ID.Do, e);
                LE_Defines.LogErrorException(le_e);

                throw le_e;
            }

            return null;

        }

        /// <summary>
        /// get New Indexes
        /// </summary>
        /// <returns> set of New indexs</returns>
        internal int[] GetNewIndexes()
        {
            // Returns null before the reorder task has run.
            return newIndexes;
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

                // The indexes passed to the constructor are the ones valid after undo.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, objectIndexes);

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

                // Redo reports the indexes that ChangeZOrder returned, while undo reports the
                // indexes from before the change, because the reorder gives objects new indexes.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, newIndexes);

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
        /// Changes the Z order on the model.
        /// </summary>
        private void taskAction(object i_args)
        {
            LE_ChangeZOrderEventArgs args = i_args as LE_ChangeZOrderEventArgs;
            // This is the only place newIndexes is set, so it reflects the last reorder this
            // command ran.
            newIndexes = pdfModel.GetPdfObjectIF().ChangeZOrder(args.PageIndex, args.ObjectIndexes.ToArray(), args._OrderType);
            // The page is refreshed after every reorder.
            pdfModel.UpdatePage(args.PageIndex);
        }
    }        
}
