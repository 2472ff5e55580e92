using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Sets the font color of edit texts.
    /// </summary>
    public class LE_SetEditTextFontColorCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Class ID
        /// </summary>
        private const int CLASS_ID = 50;

        /// <summary>
        /// Method ID
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Each value, cast to int, becomes the method code in LE_Exception next to CLASS_ID
            /// 50, so reordering the members changes the codes in the logs.
            /// </summary>
            LE_SetEditTextFontColorCommand,
            Do,
            UndoAction,
            RedoAction
        }        

        /// <summary>
        /// Page Index
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Edit Text Indexes
        /// </summary>
        private int[] textIndexes;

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

        /// <summary>
        /// Gets or sets a value indicating whether [is success edit].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is success edit]; otherwise, <c>false</c>.
        /// </value>
        internal bool IsSuccessEdit { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_SetEditTextFontColorCommand"/> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="textIndexes">The text indexes.</param>
        /// <param name="pdfModel">The PDF model.</param>
        /// <param name="documentViewModel">The document view model.</param>
        /// <param name="editModeKey">The edit mode key.</param>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_SetEditTextFontColorCommand(int pageIndex, int[] textIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey ) : base(editModeKey, documentViewModel)
        {
            try
            {

                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.textIndexes = textIndexes;
                this.pdfModel = pdfModel;
                // Undo, redo and the edit all run on this scheduler, the one taken from the view
                // model's document model. A view model of another type gives a null reference
                // here, which the catch below wraps.
                taskScheduler = (documentViewModel as CDtOutputDocumentViewModel).DocumentModel.TaskScheduler;

                // The base class calls these delegates. Both replay the PDF model's own undo
                // stack, and the command keeps no copy of the old colour.
                InitializeUndoRedo(new Func<CDtUndoRedoEditResult>(undo), new Func<CDtUndoRedoEditResult>(redo));

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, (int)Method_ID.LE_SetEditTextFontColorCommand, e);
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

                // DoAction must receive LE_SetEditTextFontColorEventArgs, because taskAction casts
                // the object back to that type.
                LE_SetEditTextFontColorEventArgs args = i_parameter as LE_SetEditTextFontColorEventArgs;
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, 
                    (int)Method_ID.Do, e);
                LE_Defines.LogErrorException(le_e);

                throw le_e;
            }

            // DoAction never produces a result; only undo and redo return one.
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

                // The same text indexes are reported for both undo and redo, so the caller can
                // refresh those texts on the page.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, textIndexes);

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, e);
                LE_Defines.LogErrorException(le_e);
                le_e.HandleException();

                // A bare throw rethrows the original exception rather than le_e, so undo and redo
                // callers see the underlying type after HandleException has run.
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

                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, textIndexes);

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
        /// Sets the font color on the model.
        /// </summary>
        private void taskAction(object i_args)
        {
            LE_SetEditTextFontColorEventArgs args = i_args as LE_SetEditTextFontColorEventArgs;
            // ToArray passes the model a snapshot of the index list. The model's result is kept in
            // IsSuccessEdit for the caller to read after the task.
            IsSuccessEdit = pdfModel.GetPdfObjectIF().SetEditTextFontColor(args.PageIndex, args.TextIndexes.ToArray(), args.FontColor);
            // The page is refreshed after the call whatever IsSuccessEdit reports.
            pdfModel.UpdatePage(args.PageIndex);
        }
    }
}
