using System;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Creates a text object on a page.
    /// </summary>
    public class LE_CreateTextCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Class ID
        /// </summary>
        private const int CLASS_ID = 37;

        /// <summary>
        /// Method ID
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Cast to int, these values become the method code next to CLASS_ID 37.
            /// </summary>
            LE_CreateTextCommand,
            Do,
            UndoAction,
            RedoAction
        }        

        /// <summary>
        /// Page Index
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// EditModeKey
        /// </summary>
        private string editModeKey;

        /// <summary>
        /// Text Object Index
        /// </summary>
        private int textObjectIndex;

        /// <summary>
        /// PDF Model
        /// </summary>
        private CDtPDFModel pdfModel;

        /// <summary>
        /// Task Scheduler of the document model.
        /// </summary>
        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// created text font name
        /// </summary>
        private string createdTextFontName;

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_CreateTextCommand"/> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="pdfModel">The PDF model.</param>
        /// <param name="documentViewModel">The document view model.</param>
        /// <param name="editModeKey">The edit mode key.</param>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public LE_CreateTextCommand(int pageIndex, 
            CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            try
            {

                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.pdfModel = pdfModel;
                // Create, undo and redo share the document model's scheduler.
                taskScheduler = (documentViewModel as CDtOutputDocumentViewModel).DocumentModel.TaskScheduler;

                InitializeUndoRedo(new Func<CDtUndoRedoEditResult>(undo), new Func<CDtUndoRedoEditResult>(redo));

            }
            catch (Exception e)
            {
                LE_Exception le_e = new LE_Exception(CLASS_ID, (int)Method_ID.LE_CreateTextCommand, e);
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

                // The argument must be LE_CreateTextEventArgs for taskAction's cast to work.
                LE_CreateTextEventArgs args = i_parameter as LE_CreateTextEventArgs;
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

                // Undo reports only the page and no text index, unlike redo.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex);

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

                // This is the index the last taskAction stored. If the task never ran it is 0, the
                // field's default.
                return new LE_UndoRedoCommandResult(editModeKey, pageIndex, new int[] { textObjectIndex });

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
        /// get CreatedTextFontName
        /// </summary>
        /// <value>The created text font name.</value>
        public string CreatedTextFontName
        {
            // This is null until the create task has run.
            get { return createdTextFontName; }
        }

        /// <summary>
        /// Creates the text on the model.
        /// </summary>
        private void taskAction(object i_args)
        {
            LE_CreateTextEventArgs args = i_args as LE_CreateTextEventArgs;

            // The returned index is kept so that redo can report it and the font name can be read
            // from it.
            textObjectIndex = pdfModel.GetPdfObjectIF().CreateText(args.PageIndex, args.Text, args.FontName, args.FontSize, args.IsBold, 
                args.IsItalic, args.TextColor, args.TextPos);
            pdfModel.UpdatePage(args.PageIndex);
            // The font name is read back from the created object after the page update, not taken
            // from args.FontName.
            createdTextFontName = pdfModel.GetPdfObjectIF().GetEditTextFontName(args.PageIndex, textObjectIndex);
        }
    }
}
