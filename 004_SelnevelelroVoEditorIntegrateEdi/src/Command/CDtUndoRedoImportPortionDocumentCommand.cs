/*
 * Undoable command that imports pages from a document under a given directory into the current
 * document at a target page index. DoAction passes CDtImportPortionDocumentArgs to a task on the
 * document model's scheduler, which calls ImportPortionDocument. It returns a result tagged with
 * the kind given to the constructor. Undo and redo use the base class's UndoPage and RedoPage. The
 * paste and other-editor move commands reuse it with their own kinds, and their argument classes
 * derive from CDtImportPortionDocumentArgs, so the as cast in the task still accepts them.
 */
using System;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// PDFファイル文書分割の編集コマンド。
    /// </summary>
    public class CDtUndoRedoImportPortionDocumentCommand : CDtUndoRedoEditPageCommand
    {
        /// <summary>
        /// Given by the caller or subclass so results report which operation ran, for example
        /// PastePages for a paste.
        /// </summary>
        private DtCommandKind _commandKind;

        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_documentViewModel">インスタンスを管理するビューモデル</param>
        /// <param name="i_commandKind">コマンドの種類</param>
        public CDtUndoRedoImportPortionDocumentCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel, DtCommandKind i_commandKind)
            : base(i_modeKey, i_documentViewModel)
        {
            this._commandKind = i_commandKind;
            //通知を止める
            this.IsStopViewUpdate = true;
            // Registered here because the base UndoAction and RedoAction invoke these delegates
            // without checking for null.
            base.InitializeUndoRedo(this.undo, this.redo);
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
            // The as cast yields null for a parameter of any other type; derived paste and move
            // args pass through unchanged.
            CDtImportPortionDocumentArgs args = i_parameter as CDtImportPortionDocumentArgs;
            //変更タスクを発行
            CDtModelTaskFactory.RunNew(base.DocumentViewModel.DocumentModel.TaskScheduler, this.taskAction, args);
            // No change data is set; the base Do fills it in from the view model's last
            // notification.
            result = new CDtUndoRedoEditResult(this.ModeKey, this._commandKind);
            return result;
        }

        private CDtUndoRedoEditResult undo()
        {
            // The stored kind is passed on, so the undo result reports the same operation as the
            // original edit.
            return CDtUndoRedoEditPageCommand.UndoPage(this.ModeKey, this._commandKind, this.DocumentViewModel);
        }
        private CDtUndoRedoEditResult redo()
        {
            return CDtUndoRedoEditPageCommand.RedoPage(this.ModeKey, this._commandKind, this.DocumentViewModel);
        }

        /// <summary>
        /// インスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現</returns>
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
                CDtImportPortionDocumentArgs args = i_args as CDtImportPortionDocumentArgs;
                // The initial instance is replaced by the out argument and not used afterwards.
                CDtChangeResultSet changeResultSet = new CDtChangeResultSet();
                //編集の実行
                this.DocumentViewModel.DocumentModel.ImportPortionDocument(args.Directory, args.TargetPageIndex, out changeResultSet);
            }
            catch (Exception)
            {
                // Rethrown unchanged, keeping the original stack trace.
                throw;
            }
        }
    }
    /// <summary>
    /// PDFファイル文書分割の引数クラス。
    /// </summary>
    public class CDtImportPortionDocumentArgs : EventArgs
    {
        /// <summary>
        /// インスタンス初期化。
        /// </summary>
        /// <param name="i_targetPageIndex">対象ページインデックス</param>
        /// <param name="i_directory">PDFファイルまでのディレクトリ</param>
        public CDtImportPortionDocumentArgs(int i_targetPageIndex, string i_directory)
        {
            // No range check is made; the index reaches the model unchanged.
            this.TargetPageIndex = i_targetPageIndex;
            // The directory string is passed to the model as is, without any check.
            this.Directory = i_directory;
        }

        /// <summary>
        /// 対象ページインデックスプロパティ
        /// </summary>
        public int TargetPageIndex { get; set; }

        /// <summary>
        /// PDFファイルまでのディレクトリプロパティ
        /// </summary>
        public string Directory { get; set; }
    }
}
