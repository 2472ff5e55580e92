/*
 * Moves or copies a set of pages to a target position as an undoable edit. DoAction runs
 * taskAction on the document model's task scheduler with a CDtMovePageArgs. It then records
 * PageMove or PageMoveCopy in _commandKind according to IsCopy. Undo and redo pass that stored
 * kind to the base class's static page helpers, so they report the kind of the latest DoAction.
 * CDtMovePageArgs holds the page index list, the destination and the copy flag.
 */
using System;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command {

    /// <summary>ページ移動をするアンドゥリドゥコマンドクラスです。</summary>
    public class CDtUndoRedoMoveSelectPageCommand : CDtUndoRedoEditPageCommand {
        /// <summary>
        /// This kind is shared between DoAction and undo/redo. It starts as PageMove and only
        /// DoAction changes it, so on an instance whose last DoAction ran with IsCopy true, undo
        /// and redo pass PageMoveCopy.
        /// </summary>
        private DtCommandKind _commandKind = DtCommandKind.PageMove;
        /// <summary>新しい CDtUndoRedoMoveSelectPageCommand クラスのインスタンスを初期化します。</summary>
        public CDtUndoRedoMoveSelectPageCommand(string i_modeKey, CDtDocumentViewModel i_documentViewModel)
            : base(i_modeKey, i_documentViewModel) {
            // アンドゥリドゥ系の挙動<->オブジェクトのメソッド参照を結びます。
            this.InitializeUndoRedo(this.undo, this.redo);
            IsStopViewUpdate = true;
        }

        
        /// <summary>ページ移動をします</summary>
        /// <param name="i_parameter">実行パラメータ(EventArgs継承クラスガ主) </param>
        public override CDtUndoRedoEditResult DoAction(object i_parameter) {
            CDtUndoRedoEditResult undoResult = null;
            // The as cast yields null for any other parameter type. RunNew still receives that
            // null, and reading movePageArgs.IsCopy below then throws NullReferenceException on
            // the calling thread.
            CDtMovePageArgs movePageArgs = i_parameter as CDtMovePageArgs;

            CDtModelTaskFactory.RunNew(DocumentViewModel.DocumentModel.TaskScheduler, this.taskAction, movePageArgs);

             // The kind is reset before the flag is checked so that a reused instance does not
             // keep an earlier copy: DoAction with a copy followed by DoAction with a move leaves
             // PageMove.
             _commandKind = DtCommandKind.PageMove;
            if (movePageArgs.IsCopy) {
               _commandKind = DtCommandKind.PageMoveCopy;
            }
            undoResult = new CDtUndoRedoEditResult(this.ModeKey, _commandKind);
            return undoResult;
        }

        private CDtUndoRedoEditResult undo() {
            // _commandKind is read at call time, so undo and redo follow the most recent DoAction
            // rather than the one at construction.
            return CDtUndoRedoEditPageCommand.UndoPage(this.ModeKey, _commandKind, DocumentViewModel);
        }

        private CDtUndoRedoEditResult redo() {
            return CDtUndoRedoEditPageCommand.RedoPage(this.ModeKey, _commandKind, DocumentViewModel);
         }

        /// <summary>
        /// 自身の文字列表現を返す
        /// </summary>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        /// <summary>ページ移動を行う関数</summary>
        private void taskAction(object i_args) {
            try {
                CDtMovePageArgs args = i_args as CDtMovePageArgs;

                // The instance created here is replaced by whichever model call fills the out
                // parameter, and the result is not used afterwards.
                CDtChangeResultSet changeResSet = new CDtChangeResultSet();

                // Both branches pass the same index list and destination; only the model call
                // differs, ClonePages when IsCopy is true and MovePages otherwise.
                if (args.IsCopy) {
                    this.DocumentViewModel.DocumentModel.ClonePages(args.MovePageIndexes, args.MoveTo, out changeResSet);
                } else {
                    this.DocumentViewModel.DocumentModel.MovePages(args.MovePageIndexes, args.MoveTo, out changeResSet);
                }
            } catch (Exception) {
                // A bare throw rethrows the exception unchanged, keeping its stack trace.
                throw;
            }
        }
    }

    /// <summary>ページ移動の引数が入ったクラスです。</summary>
    public class CDtMovePageArgs : EventArgs {
        /// <summary>
        /// Holds the caller's list reference as given, so later changes the caller makes to that
        /// list show through MovePageIndexes; the property has no setter.
        /// </summary>
        IList<int> _movePageIndexes;

        /// <summary>
        /// 新しいCDtMovePageArgsクラスのインスタンスを初期化します./>
        /// </summary>
        /// <param name="i_movePageIndexes">ページを移動したいページのインデックスリスト</param>
        /// <param name="i_moveTo">ページの移動先</param>
        public CDtMovePageArgs(IList<int> i_movePageIndexes, int i_moveTo) {
            // This overload leaves IsCopy at its default false, so the arguments always describe a
            // plain move unless IsCopy is set afterwards.
            _movePageIndexes = i_movePageIndexes;
            this.MoveTo = i_moveTo;
        }

        /// <summary>
        /// 新しいCDtMovePageArgsクラスのインスタンスを初期化します./>
        /// </summary>
        /// <param name="i_movePageIndexes">ページを移動したいページのインデックスリスト</param>
        /// <param name="i_moveTo">ページの移動先</param>
        /// <param name="i_isCopy">ページをCopyしたいかどうか</param>
        public CDtMovePageArgs(IList<int> i_movePageIndexes, int i_moveTo, bool i_isCopy) {
            _movePageIndexes = i_movePageIndexes;
            this.MoveTo = i_moveTo;
            IsCopy = i_isCopy;
        }

        /// <summary>ページを移動したいページのインデックスリストを取得します</summary>
        public IList<int> MovePageIndexes {
            // Returns the stored reference, which is null if the constructor was given null.
            get {
                return _movePageIndexes;
            }
        }

        /// <summary>ページの移動先を取得、もしくは設定します。</summary>
        public int MoveTo { get; set; }
            
        /// <summary>ページをCopyしたいかどうかを取得、もしくは設定します。</summary>
        public bool IsCopy { get; set; }
    }
}
