using System;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// Copies the selected objects to a file.
    /// </summary>
    public class LE_CopyObjectsCommand
    {
        /// <summary>
        /// Class ID
        /// </summary>
        private const int CLASS_ID = 36; 

        /// <summary>
        /// Method ID
        /// </summary>
        private enum Method_ID
        {
            /// <summary>
            /// Cast to int, these values become the method code next to CLASS_ID 36.
            /// </summary>
            LE_CopyObjectsCommand,
            Do
        }

        /// <summary>
        /// Page Index
        /// </summary>
        private int pageIndex;

        /// <summary>
        /// Object Indexes
        /// </summary>
        private int[] objectIndexes;

        /// <summary>
        /// PDF Model
        /// </summary>
        private CDtPDFModel pdfModel;

        /// <summary>
        /// File Path
        /// </summary>
        private string filePath;

        /// <summary>
        /// Task Scheduler of the document model.
        /// </summary>
        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_CopyObjectsCommand"/> class.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="objectIndexes">The object indexes.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="pdfModel">The PDF model.</param>
        /// <param name="taskScheduler">The task scheduler.</param>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        public LE_CopyObjectsCommand(int pageIndex, int[] objectIndexes, string filePath, 
            CDtPDFModel pdfModel, CDtModelTaskScheduler taskScheduler)
        {
            try
            {


                this.pageIndex = pageIndex;
                this.objectIndexes = objectIndexes;
                this.filePath = filePath;
                this.pdfModel = pdfModel;
                this.taskScheduler = taskScheduler;

            }
            catch (Exception e)
            {
                // Errors are wrapped in LE_Exception but not logged here.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LE_CopyObjectsCommand, e);
            }
        }

        #region Public Methods

        /// <summary>
        /// Executes the command on the task scheduler.
        /// </summary>
        /// <exception cref="LE_Exception">Exception occured.</exception>
        public void Do()
        {
            try
            {

                // A fresh argument object is built from the stored fields on each call, so Do can
                // run more than once with the same values.
                LE_CopyObjectsArgs args = new LE_CopyObjectsArgs()
                    { PageIndex = pageIndex, ObjectIndexes = objectIndexes, FilePath = filePath };
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);

            }
            catch (Exception e)
            {
                throw new LE_Exception(CLASS_ID, (int)Method_ID.Do, e);
            }
        }        

        #endregion  

        /// <summary>
        /// Copies the objects on the model.
        /// </summary>
        private void taskAction(object i_args)
        {
            LE_CopyObjectsArgs args = i_args as LE_CopyObjectsArgs;
            // No UpdatePage follows the copy, and the command is not registered for undo or redo.
            pdfModel.GetPdfObjectIF().CopySelectedObjects(args.PageIndex, args.ObjectIndexes, args.FilePath); 
        }

        /// <summary>
        /// LE_Copy Object Arguments
        /// </summary>
        private class LE_CopyObjectsArgs : EventArgs
        {
            /// <summary>
            /// This private type exists only to carry the values to taskAction through the task's
            /// object parameter.
            /// </summary>
            public int PageIndex { get; set; }

            public int[] ObjectIndexes { get; set; }

            public string FilePath { get; set; }
        }
    }
}
