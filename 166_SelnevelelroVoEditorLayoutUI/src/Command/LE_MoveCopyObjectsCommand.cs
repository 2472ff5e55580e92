/*
 * Runs the model's MoveCopyObjects call as an undoable editor command. The call takes a selection
 * and X and Y displacements and returns the indexes of the newly added objects. DoAction schedules
 * taskAction with the event args. taskAction stores the returned indexes in newlyAddedObjects and
 * updates the page. Undo reports the original selection and redo reports newlyAddedObjects, so
 * redo reports null unless a do step ran first. GetNewlyAddedObjects exposes the same array within
 * the assembly.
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
    /// オブジェクト移動複写処理実行コマンド
    /// </summary>
    public class LE_MoveCopyObjectsCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Class id paired with Method_ID values in LE_Exception.
        /// </summary>
        private const int CLASS_ID = 46;
        private int pageIndex;
        private int[] objectIndexes;
        private string editModeKey;
        private CDtPDFModel pdfModel;
        private CDtModelTaskScheduler taskScheduler;
        /// <summary>
        /// Null until taskAction runs, and overwritten each time it runs.
        /// </summary>
        private int[] newlyAddedObjects; //Redo用に新規追加されたオブジェクトの情報

        /// <summary>
        /// Jobのオブジェクト移動複写処理実行コマンドコンストラクタ
        /// </summary>
        /// <param name="pageIndex">描画オブジェクト取得対象ページのインデックス</param>
        /// <param name="objectIndexes">描画オブジェクトのインデックス</param>
        /// <param name="pdfModel">PDFのデータモデル</param>
        /// <param name="documentViewModel">ビューモデル</param>
        /// <param name="editModeKey">実行するコマンドの操作先の編集モード</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_MoveCopyObjectsCommand(int pageIndex, int[] objectIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            try
            {
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex; //ページインデックスを保持
                // Refers to the caller's array; only undo reads it.
                this.objectIndexes = objectIndexes; //オブジェクト選択インデックスを保持
                this.pdfModel = pdfModel;

                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;
                this.InitializeUndoRedo(undo, redo);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.LE_MoveCopyObjectsCommand, excp, true);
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
            // The args decide the page, objects and displacements. A parameter of another type
            // becomes null through the as cast.
            try
            {
                //Commandの引数からページインデックスとオブジェクトインデックスを取得する
                LE_MoveCopyObjectsEventArgs args = i_parameter as LE_MoveCopyObjectsEventArgs;

                //新規追加対象オブジェクトのインデックス情報を取得する
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.Do, excp, true);
                LE_Defines.LogErrorException(ex);
                throw ex;
            }
            // Returns null. The added indexes are available through GetNewlyAddedObjects instead.
            return null;
        }

        /// <summary>
        /// Returns the stored array itself. It reflects the last taskAction that ran and is null
        /// before any has run.
        /// </summary>
        internal int[] GetNewlyAddedObjects()
        {
            return this.newlyAddedObjects;
        }

        private CDtUndoRedoEditResult undo()
        {
            try
            {
                Action action = () =>
                {
                    pdfModel.GetPdfCommonIF().Undo();
                };
                CDtModelTaskFactory.RunNew(taskScheduler, action);
                // Reports the selection given at construction.
                return new LE_UndoRedoCommandResult(this.editModeKey, pageIndex, this.objectIndexes);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, excp, true);
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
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
                // Reports the indexes recorded by the last do step, whereas undo reports the
                // original selection.
                return new LE_UndoRedoCommandResult(this.editModeKey, pageIndex, this.newlyAddedObjects);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.RedoAction, excp, true);
                LE_Defines.LogErrorException(ex);
                // This catch logs the wrapper and rethrows the original exception without calling
                // HandleException.
                throw;
            }
        }

        private void taskAction(object i_args)
        {
            LE_MoveCopyObjectsEventArgs args = i_args as LE_MoveCopyObjectsEventArgs;
            // The displacements are passed as given. The returned array is kept for redo and for
            // GetNewlyAddedObjects.
            newlyAddedObjects = pdfModel.GetPdfObjectIF().MoveCopyObjects(args.PageIndex, args.ObjectIndexes.ToArray<int>(), args.X_Displacement, args.Y_Displacement); //移動複写結果 新規追加されたオブジェクトの情報
            // Updates the same page within the scheduled task after the move-copy.
            pdfModel.UpdatePage(args.PageIndex);
        }

        /// <summary>
        /// Method ids numbered 0 to 3 for LE_Exception.
        /// </summary>
        private enum Method_ID
        {
            LE_MoveCopyObjectsCommand,
            Do,
            UndoAction,
            RedoAction,
        }
    }
}
