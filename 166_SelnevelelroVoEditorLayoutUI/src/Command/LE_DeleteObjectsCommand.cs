/*
 * Runs deletion of selected drawing objects on one PDF page as an undoable editor command. The
 * constructor records the page, the selection, the PDF model and the scheduler taken from the
 * document view model, then registers undo and redo with the base class. DoAction schedules
 * taskAction with its event args; taskAction deletes the listed objects and updates that page.
 * Undo and redo call the PDF model's history on the same scheduler. Undo reports the original
 * selection, and redo reports only the page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    /// <summary>
    /// オブジェクト削除処理実行コマンド
    /// </summary>
    public class LE_DeleteObjectsCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Id identifying this class in LE_Exception, used together with a Method_ID value.
        /// </summary>
        private const int CLASS_ID = 39;
        private int pageIndex;
        /// <summary>
        /// Kept only for the undo result. It refers to the caller's array, so any later change to
        /// that array shows here.
        /// </summary>
        private int[] objectIndexes;
        private string editModeKey;
        private CDtPDFModel pdfModel;
        private CDtModelTaskScheduler taskScheduler;
        /// <summary>
        /// Jobの削除処理実行コマンドコンストラクタ
        /// </summary>
        /// <param name="pageIndex">描画オブジェクト取得対象ページのインデックス</param>
        /// <param name="objectIndexes">描画オブジェクトのインデックス</param>
        /// <param name="pdfModel">PDFのデータモデル</param>
        /// <param name="documentViewModel">ビューモデル</param>
        /// <param name="editModeKey">実行するコマンドの削除先の編集モード</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_DeleteObjectsCommand(int pageIndex, int[] objectIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            try
            {

                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.objectIndexes = objectIndexes;
                this.pdfModel = pdfModel;
                // Only a CDtOutputDocumentViewModel is accepted here. Any other view model type
                // fails the cast, and the catch wraps and logs the error.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;
                // Registers the two private callbacks that the base class invokes for undo and
                // redo.
                this.InitializeUndoRedo(undo, redo);
            }
            catch (Exception excp)
            {
                // Constructor failures are logged and rethrown as LE_Exception, which carries this
                // class's id and method id 0.
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.LE_DeleteObjectsCommand, excp, true);
                LE_Defines.LogErrorException(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Command処理の実行
        /// </summary>
        /// <param name="i_parameter"></param>
        /// <returns></returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            try
            {
                //Commandの引数からページインデックスとオブジェクトインデックスを取得する
                LE_DeleteObjectsEventArgs args = i_parameter as LE_DeleteObjectsEventArgs;
                // Page and objects come from the args, not from the fields set at construction. A
                // parameter of another type becomes null through the as cast, and taskAction then
                // fails when it reads it.
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.Do, excp, true);
                LE_Defines.LogErrorException(ex);
                throw ex;
            }
            // Null is the only value returned after a successful delete.
            return null;
        }

        private CDtUndoRedoEditResult undo()
        {
            try
            {
                Action action = () =>
                {
                    // Undo is done entirely by the PDF model; the deleted objects are not
                    // recreated here.
                    pdfModel.GetPdfCommonIF().Undo();
                };
                CDtModelTaskFactory.RunNew(taskScheduler, action);
                // Returns the selection stored at construction together with the edit mode and
                // page.
                return new LE_UndoRedoCommandResult(this.editModeKey, pageIndex, objectIndexes);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, excp, true);
                ex.HandleException();
                LE_Defines.LogErrorException(ex);
                // throw; rethrows the original exception rather than the LE_Exception wrapper.
                throw;
            }
        }
        private CDtUndoRedoEditResult redo()
        {
            try
            {
                Action action = () =>
                {
                    pdfModel.GetPdfCommonIF().Redo();
                };
                CDtModelTaskFactory.RunNew(taskScheduler, action);
                // No object indexes are included, only the edit mode and page.
                return new LE_UndoRedoCommandResult(this.editModeKey, pageIndex);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.RedoAction, excp, true);
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
                throw;
            }
        }

        private void taskAction(object i_args)
        {
            LE_DeleteObjectsEventArgs args = i_args as LE_DeleteObjectsEventArgs;
            // Copies the index list into a new array and deletes the objects in a single model
            // call.
            pdfModel.GetPdfObjectIF().DeleteObjects(args.PageIndex, args.ObjectIndexes.ToArray<int>());
            // Updates the same page inside the scheduled task once the delete has run.
            pdfModel.UpdatePage(args.PageIndex);
        }

        /// <summary>
        /// Method ids for error reporting, numbered 0 to 3 in declaration order.
        /// </summary>
        private enum Method_ID
        {
            LE_DeleteObjectsCommand,
            Do,
            UndoAction,
            RedoAction,
        }
    }
}
