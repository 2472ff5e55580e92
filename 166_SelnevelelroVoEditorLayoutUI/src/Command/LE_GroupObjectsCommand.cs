/*
 * Runs grouping of selected drawing objects on one page as an undoable editor command. The
 * constructor sorts the given indexes in place, stores them with the page and model, takes the
 * scheduler from the view model and registers undo and redo. DoAction groups the objects from its
 * event args on the scheduler and updates the page. Undo and redo call the PDF model's history.
 * Undo reports the sorted original selection. Redo reports a one-element selection built from
 * GroupedObjectIndex, whose value comes only from the public setter.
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
    /// オブジェクトグループ化処理実行コマンド
    /// </summary>
    public class LE_GroupObjectsCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Class id used in LE_Exception, together with a Method_ID value.
        /// </summary>
        private const int CLASS_ID = 44;
        private int pageIndex;
        private int[] objectIndexes;
        private string editModeKey;
        private CDtPDFModel pdfModel;
        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// Stays at the default of 0 until it is assigned through GroupedObjectIndex.
        /// </summary>
        private int groupedObjectIndex;
        /// <summary>
        /// Length of the array that redo builds around GroupedObjectIndex.
        /// </summary>
        private const int DEF_GROUP_COUNT = 1;//グループ後の描画オブジェクト配列要素数(1固定)

        /// <summary>
        /// グループ化された描画オブジェクトのインデックス取得/設定
        /// </summary>
        public int GroupedObjectIndex 
        {
            get { return groupedObjectIndex; }
            set { groupedObjectIndex = value; }
        }

        /// <summary>
        /// Jobのグループ化処理実行コマンドコンストラクタ
        /// </summary>
        /// <param name="pageIndex">描画オブジェクト取得対象ページのインデックス</param>
        /// <param name="objectIndexes">描画オブジェクトのインデックス</param>
        /// <param name="pdfModel">PDFのデータモデル</param>
        /// <param name="documentViewModel">ビューモデル</param>
        /// <param name="editModeKey">実行するコマンドの操作先の編集モード</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3")]
        public LE_GroupObjectsCommand(int pageIndex, int[] objectIndexes, CDtPDFModel pdfModel, CDtDocumentViewModel documentViewModel, string editModeKey)
            : base(editModeKey, documentViewModel)
        {
            try
            {

                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex; //ページインデックスを保持
                // Sorts the caller's own array, so the caller sees the new order too; for example
                // {5, 2, 7} becomes {2, 5, 7}. A null array makes Array.Sort throw
                // ArgumentNullException, which the catch wraps.
                Array.Sort(objectIndexes); //オブジェクトのインデックスをz順昇順となるよう並び変える
                this.objectIndexes = objectIndexes;
                this.pdfModel = pdfModel;
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;
                // Registers the private undo and redo methods with the base class.
                this.InitializeUndoRedo(undo, redo);
            }
            catch (Exception excp)
            {
                // Logged and rethrown as LE_Exception with method id 0.
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.LE_GroupObjectsCommand, excp, true);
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
                LE_GroupObjectsEventArgs args = i_parameter as LE_GroupObjectsEventArgs;
                // The indexes in the args are what get grouped, not the sorted field. A parameter
                // of the wrong type becomes null through the as cast.
                CDtModelTaskFactory.RunNew(taskScheduler, taskAction, args);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.Do, excp, true);
                LE_Defines.LogErrorException(ex);
                throw ex;
            }
            // Returns null whenever the grouping does not throw.
            return null;
        }

        private CDtUndoRedoEditResult undo()
        {
            try
            {
                Action action = () =>
                {
                    //Model操作
                    pdfModel.GetPdfCommonIF().Undo();
                };
                CDtModelTaskFactory.RunNew(taskScheduler, action);
                // Reports the indexes given at construction, after they were sorted.
                return new LE_UndoRedoCommandResult(this.editModeKey, pageIndex, this.objectIndexes);
            }
            catch (Exception excp)
            {
                LE_Exception ex = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, excp, true);
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
                // Rethrows the original exception once LE_Exception has handled and logged it.
                throw;
            }
        }
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "objectIndexes")]
        private CDtUndoRedoEditResult redo()
        {
            try
            {
                // Built before redo runs; for example a GroupedObjectIndex of 3 gives { 3 }.
                int[] objectIndexes = new int[DEF_GROUP_COUNT] { GroupedObjectIndex };
                Action action = () =>
                {
                    //Model操作
                    pdfModel.GetPdfCommonIF().Redo();
                };
                CDtModelTaskFactory.RunNew(taskScheduler, action);
                // This local array shadows the field, so redo reports the grouped index and not
                // the original selection.
                return new LE_UndoRedoCommandResult(this.editModeKey, pageIndex, objectIndexes);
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
            LE_GroupObjectsEventArgs args = i_args as LE_GroupObjectsEventArgs;
            // CanUndo is passed to the model as the undo flag. GetGroupObjectInfos calls the same
            // method with false.
            pdfModel.GetPdfObjectIF().GroupObjects(args.PageIndex, args.ObjectIndexes.ToArray<int>(), args.CanUndo);
            pdfModel.UpdatePage(args.PageIndex);
        }

        /// <summary>
        /// Method ids numbered 0 to 3 for error reporting.
        /// </summary>
        private enum Method_ID
        {
            LE_GroupObjectsCommand,
            Do,
            UndoAction,
            RedoAction,
        }
    }
}
