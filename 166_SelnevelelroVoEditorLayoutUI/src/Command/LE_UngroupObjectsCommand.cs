/*
 * Implements an undoable command that ungroups objects on one PDF page. DoAction schedules
 * taskAction. taskAction first cancels the Bates number of each requested object whose element
 * type is Bates, then ungroups the selection and records the indexes the model returns. Undo
 * reverts through the PDF model and reselects the indexes given at construction. Redo reapplies
 * and selects the recorded ungrouped indexes, which GetUngroupedObjectIndexes also exposes. All of
 * these steps run on the task scheduler of the output document model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Layout.UI.Command
{
    public  class LE_UngroupObjectsCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Combined with Method_ID in each LE_Exception, so that logs identify this class.
        /// </summary>
        private const int CLASS_ID = 56;

        private int pageIndex;
        /// <summary>
        /// Indexes given at construction; undo selects them again.
        /// </summary>
        private int[] objectIndexes;

        private string editModeKey;

        private CDtPDFModel pdfModel;
        private CDtModelTaskScheduler taskScheduler;

        /// <summary>
        /// Set by taskAction from UngroupObjects; it is null until that task has run, and redo uses
        /// it as its selection.
        /// </summary>
        private int[] ungroupedObjectIndexes;

        /// <summary>
        /// MessageId 4 is documentViewModel; this constructor takes editModeKey before the view
        /// model, unlike the text commands.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4")]
        public LE_UngroupObjectsCommand(int pageIndex, int[] objectIndexes, CDtPDFModel pdfModel, string editModeKey, CDtDocumentViewModel documentViewModel)
            : base(editModeKey, documentViewModel)
        {
            try
            { 
                this.editModeKey = editModeKey;
                this.pageIndex = pageIndex;
                this.objectIndexes = objectIndexes;
                this.pdfModel = pdfModel;
                // Any view model other than CDtOutputDocumentViewModel throws here, and the catch
                // wraps it.
                this.taskScheduler = ((CDtOutputDocumentViewModel)documentViewModel).DocumentModel.TaskScheduler;
                base.InitializeUndoRedo(this.undo, this.redo);
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.LE_UngroupObjectsCommand, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
            }
        }

        /// <summary>
        /// コマンド実行
        /// コマンドパラメータの型はLE_UngroupObjectsEventArgsです。
        /// </summary>
        /// <param name="i_parameter"></param>
        /// <returns></returns>
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            try
            { 
                // The parameter must be an LE_UngroupObjectsEventArgs; any other type becomes
                // null, and taskAction then fails when it reads args.
                var param = i_parameter as LE_UngroupObjectsEventArgs;
                CDtModelTaskFactory.RunNew(this.taskScheduler, this.taskAction, param);
            
                return null;
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.Do, ex, true);
                LE_Defines.LogErrorException(re);
                throw re;
            }
        }

        /// <summary>
        /// Undo処理
        /// </summary>
        /// <returns></returns>
        private CDtUndoRedoEditResult undo()
        {
            try
            { 
                Action action = new Action(
                    () =>
                    {
                        this.pdfModel.GetPdfCommonIF().Undo();
                    }
                );

                CDtModelTaskFactory.RunNew(this.taskScheduler, action);

                // Undo reselects the original grouped indexes from construction.
                return new LE_UndoRedoCommandResult(this.editModeKey, this.pageIndex, this.objectIndexes);
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.UndoAction, ex, true);
                LE_Defines.LogErrorException(re);
                re.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Redo処理
        /// </summary>
        /// <returns></returns>
        private CDtUndoRedoEditResult redo()
        {
            try
            { 
                Action action = new Action(
                    () =>
                    {
                        this.pdfModel.GetPdfCommonIF().Redo();
                    }
                );

                CDtModelTaskFactory.RunNew(this.taskScheduler, action);

                // Uses the indexes recorded by the original ungroup; this redo does not refresh
                // them.
                return new LE_UndoRedoCommandResult(this.editModeKey, this.pageIndex, this.ungroupedObjectIndexes);
	        }
            catch (Exception ex)
            {
                var re = new LE_Exception(CLASS_ID, (int)Method_ID.RedoAction, ex, true);
                LE_Defines.LogErrorException(re);
                re.HandleException();
                throw;
            }
        }

        /// <summary>
        /// グループ解除されたオブジェクトのインデックスを取得する。
        /// </summary>
        /// <returns></returns>

        internal int[] GetUngroupedObjectIndexes()
        {
            // Returns null before taskAction has run; otherwise it returns the array from
            // UngroupObjects.
            return this.ungroupedObjectIndexes;
        }

        /// <summary>
        /// オブジェクトのグループを解除する
        /// </summary>
        /// <param name="i_args"></param>
        private void taskAction(object i_args)
        {
            LE_UngroupObjectsEventArgs args = i_args as LE_UngroupObjectsEventArgs;
            // Element types are read before any change, so each requested index is looked up in
            // the list as it was before the ungroup.
            Tuple<PdfElementType, Rect>[] objectInfos = this.pdfModel.GetPdfObjectIF().GetObjectInfos(args.PageIndex);

            // A null or empty list skips the Bates step; otherwise each requested index must lie
            // within the list. Example: with indexes {0, 3} where only object 3 is of type Bates,
            // only object 3 has its Bates number cancelled.
            if (objectInfos != null && 0 < objectInfos.Count())
            {
                foreach (var index in args.ObjectIndexes)
                {
                    if (objectInfos[index].Item1 == PdfElementType.Bates)
                    {
                        this.pdfModel.GetPdfObjectIF().CancelBatesNumber(args.PageIndex, index);
                    }
                }
            }

            // CanUndo is passed on to the model; the returned indexes feed redo and
            // GetUngroupedObjectIndexes.
            this.ungroupedObjectIndexes = this.pdfModel.GetPdfObjectIF().UngroupObjects(args.PageIndex, args.ObjectIndexes.ToArray(), args.CanUndo);
        }

        /// <summary>
        /// Values are cast to int for LE_Exception, so their order (constructor 0, Do 1, UndoAction
        /// 2, RedoAction 3) fixes the logged method ids.
        /// </summary>
        private enum Method_ID
        {
            LE_UngroupObjectsCommand,
            Do,
            UndoAction,
            RedoAction,
        }
    }
}
