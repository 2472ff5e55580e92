/*
 * Carries the outcome of a variable-area undo/redo step back to the base undo/redo framework:
 * whether an edit happened and, when built from a library result, the command result list and the
 * page numbers to refresh. The two-argument constructor leaves VariableEditResult and
 * UpdatePageList null, so code reading a result from a closed undo/redo group must handle that.
 * Both constructors set ReturnModeUndo and ReturnModeRedo to true.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// 可変領域編集UndoRedo処理結果を表します。
    /// </summary>
    class CDtUndoRedoVariableEditResult : CDtUndoRedoEditResult
    {
        /// <summary>
        /// 編集実行フラグ
        /// true : 編集発生済み
        /// false: 未編集
        /// </summary>
        internal bool Edited
        {
            get;
            private set;
        }

        /// <summary>
        /// 可変領域の編集結果
        /// </summary>
        internal Collection<object> VariableEditResult
        {
            get;
            private set;
        }

        /// <summary>
        /// 更新対象の頁
        /// </summary>
        public IList<int> UpdatePageList
        {
            get;
            private set;
        }

        /// <summary>
        /// 可変領域編集UndoRedo処理結果を初期化する場合に使用するコンストラクタです。
        /// </summary>
        /// <param name="i_modeKey">元のUndo/Redoが行われたモードキー</param>
        /// <param name="edited">編集実行フラグ</param>
        internal CDtUndoRedoVariableEditResult(string i_modeKey, bool edited)
            : base(i_modeKey)
        {
            // Only the flag is set; the edit result list and the page list stay null for this
            // constructor.
            this.Edited = edited;

            this.ReturnModeUndo = true;
            this.ReturnModeRedo = true;
        }

        /// <summary>
        /// 可変領域編集UndoRedo処理結果を初期化する場合に使用するコンストラクタです。
        /// </summary>
        /// <param name="i_modeKey">元のUndo/Redoが行われたモードキー</param>
        /// <param name="edited">編集実行フラグ</param>
        /// <param name="undoRedoResult">元モードでのUndo/Redo処理結果</param>
        internal CDtUndoRedoVariableEditResult(string i_modeKey, bool edited, CDtVariableLibUndoRedoResult undoRedoResult)
            : base(i_modeKey)
        {
            this.Edited = edited;

            CDtVariableLibUndoRedoResult undoRedoLibResult = undoRedoResult;

            // undoRedoResult must be non-null, since its members are read directly here.
            this.VariableEditResult = undoRedoLibResult.CommandResultList;
            this.UpdatePageList = undoRedoLibResult.UpdatePageList;

            this.ReturnModeUndo = true;
            this.ReturnModeRedo = true;
        }

        /// <summary>
        /// 文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // No separator is inserted, so the text is the base text directly followed by, for
            // example, Edited=True.
            return base.ToString() + "Edited=" + this.Edited.ToString();
        }
    }
}
