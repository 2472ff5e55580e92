/*
 * Inserts a blank page after a chosen page as an undoable edit. DoAction hands a
 * CDtInsertBlankPageArgs to taskAction through the document model's task scheduler and returns a
 * result tagged BlankPageInsert. Undo and redo pass that same kind to the base class's static page
 * helpers. The args class carries only the selected page index.
 */
using System;
using System.Windows;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command {

    /// <summary>空白ページ挿入をするアンドゥリドゥコマンドクラスです。</summary>
    public class CDtUndoRedoInsertBlankPageCommand : CDtUndoRedoEditPageCommand {

        /// <summary>新しい CDtUndoRedoInsertBlankPageCommand クラスのインスタンスを初期化します。</summary>
        public CDtUndoRedoInsertBlankPageCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel)
            : base(i_modeKey, i_documentViewModel) {
            // アンドゥリドゥ系の挙動<->オブジェクトのメソッド参照を結びます。
            this.InitializeUndoRedo(this.undo, this.redo);
            IsStopViewUpdate = true;
        }

        /// <summary>空白ページ挿入します</summary>
        /// <param name="i_parameter">実行パラメータ(EventArgs継承クラスガ主) </param>
        public override CDtUndoRedoEditResult DoAction(object i_parameter) {
            // The as cast yields null for any other parameter type without throwing; that null is
            // then passed on to taskAction, where reading SelectPageIndex throws.
            CDtInsertBlankPageArgs insertBlankPageArgs = i_parameter as CDtInsertBlankPageArgs;
            CDtModelTaskFactory.RunNew(DocumentViewModel.DocumentModel.TaskScheduler, this.taskAction, insertBlankPageArgs);
            
            // The result is built as soon as RunNew returns and carries only the mode key and
            // kind; it does not depend on the inserted page or on the change set.
            return new CDtUndoRedoEditResult(this.ModeKey, DtCommandKind.BlankPageInsert);
        }

        private CDtUndoRedoEditResult undo() {
            // Undo and redo pass the same BlankPageInsert kind that DoAction reports, together
            // with this command's mode key and view model.
            return CDtUndoRedoEditPageCommand.UndoPage(this.ModeKey, DtCommandKind.BlankPageInsert, DocumentViewModel);
        }

        private CDtUndoRedoEditResult redo() {
           return CDtUndoRedoEditPageCommand.RedoPage(this.ModeKey, DtCommandKind.BlankPageInsert, DocumentViewModel);
        }

        /// <summary>
        /// 自身の文字列表現を返す
        /// </summary>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>空白ページ挿入を行う関数</summary>
        private void taskAction(object i_args) {
            try {
                var args = i_args as CDtInsertBlankPageArgs;
                // The new page takes the width and height of the selected page rather than a fixed
                // size.
                var size = this.DocumentViewModel.DocumentModel.GetPageSize(args.SelectPageIndex);

                // Insertion goes right after the selected page: with SelectPageIndex 2,
                // InsertBlankPage receives position 3.
                var insertPosition = args.SelectPageIndex + 1;
                CDtChangeResultSet changeResSet = null;
                // changeResSet is filled by the model and then dropped, since this method returns
                // nothing.
                this.DocumentViewModel.DocumentModel.InsertBlankPage(insertPosition, size.Width, size.Height, out changeResSet);

            } catch (Exception) {
                // A bare throw rethrows the exception with its original stack trace, so the catch
                // adds no handling of its own.
                throw;
            }
        }
    }

    /// <summary>空白ページ挿入の引数が入ったクラスです。</summary>
    public class CDtInsertBlankPageArgs : EventArgs {
        /// <summary>
        /// 新しいCDtInsertBlankPageArgsクラスのインスタンスを初期化します./>
        /// </summary>
        /// <param name="i_targetPageIndex">対象ページ番号</param>
        public CDtInsertBlankPageArgs(int i_targetPageIndex) {
            // The index is stored unchanged; any range rule for it lies with GetPageSize and
            // InsertBlankPage in taskAction.
            this.SelectPageIndex = i_targetPageIndex;
        }

        /// <summary>対象ページ番号を取得、もしくは設定します。</summary>
        public int SelectPageIndex { get; set; }
    }
}
