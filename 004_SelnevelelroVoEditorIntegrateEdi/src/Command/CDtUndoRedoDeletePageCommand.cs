/*
 * Deletes pages as an undoable command. DoAction hands CDtDeletePageArgs to a task on the document
 * model's task scheduler, which calls DeletePages with the listed indexes, and returns a result
 * tagged PageDelete. Undo and redo are registered in the constructor and go through the base
 * class's UndoPage and RedoPage. The command sets IsStopViewUpdate, which the base class copies
 * into each undo result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// ページ削除を行う機能クラス。
    /// </summary>
    public class CDtUndoRedoDeletePageCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        public CDtUndoRedoDeletePageCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel)
            : base(i_modeKey, i_documentViewModel)
        {
            // Must happen in the constructor: the base UndoAction and RedoAction invoke these
            // delegates without checking for null.
            base.InitializeUndoRedo(this.undo, this.redo);
            //通知を止める
            this.IsStopViewUpdate = true;
        }
        /// <summary>
        /// 編集操作を行う。
        /// </summary>
        /// <param name="i_parameter">編集に使用する引数。</param>
        /// <returns>操作結果を格納した CDtUndoRedoEditResult オブジェクト。</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override CDtUndoRedoEditResult DoAction(object i_parameter)
        {
            CDtUndoRedoEditResult result = null;
            // The as cast yields null for any other parameter type, and that null is passed on to
            // the task unchanged.
            CDtDeletePageArgs args = i_parameter as CDtDeletePageArgs;
            //変更タスクを発行
            CDtModelTaskFactory.RunNew(base.DocumentViewModel.DocumentModel.TaskScheduler, this.taskAction, args);
            // The result carries no change data; the base Do fills it in from
            // LastNotifyDocumentChange.
            result = new CDtUndoRedoEditResult(this.ModeKey, DtCommandKind.PageDelete);
            return result;
        }

        private CDtUndoRedoEditResult undo()
        {
            return CDtUndoRedoEditPageCommand.UndoPage(this.ModeKey, DtCommandKind.PageDelete, this.DocumentViewModel);
        }
        private CDtUndoRedoEditResult redo()
        {
            return CDtUndoRedoEditPageCommand.RedoPage(this.ModeKey, DtCommandKind.PageDelete, this.DocumentViewModel);
        }

        /// <summary>
        /// インスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>インスタンスの文字列表現</returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }
        /// <summary>
        /// タスクで行う処理。
        /// </summary>
        /// <param name="i_args">アクションの引数。</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void taskAction(object i_args)
        {
            try
            {
                CDtDeletePageArgs args = i_args as CDtDeletePageArgs;
                // The initial instance is replaced by the out argument of DeletePages, and the
                // result set is not used afterwards.
                CDtChangeResultSet changeResultSet = new CDtChangeResultSet();
                //編集の実行
                this.DocumentViewModel.DocumentModel.DeletePages(args.DeletePageIndexes, out changeResultSet);
            }
            catch (Exception)
            {
                // Rethrown unchanged, keeping the original stack trace.
                throw;
            }
        }

    }
    /// <summary>
    /// ページ削除に使用する引数。
    /// </summary>
    public class CDtDeletePageArgs : EventArgs
    {
        /// <summary>
        /// インスタンス初期化。
        /// </summary>
        /// <param name="i_deletePageIndexes">ページインデックスのリスト。</param>
        public CDtDeletePageArgs(IList<int> i_deletePageIndexes)
        {
            // The list reference is stored as given, not copied.
            this.DeletePageIndexes = i_deletePageIndexes;
        }
        /// <summary>
        /// 削除するページのインデックスのリストを取得する。
        /// </summary>
        public IList<int> DeletePageIndexes { get; private set; }

    }
}
