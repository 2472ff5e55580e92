namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// Undo/Redo可能な編集操作 (CDtUndoRedoManager に登録する)
    /// </summary>
    public abstract class CDtUndoRedoCommand
    {
        /// <summary>
        /// 編集操作を生成する
        /// </summary>
        protected CDtUndoRedoCommand()
        {
        }

        /// <summary>
        /// Undo/Redoの間、View更新(ページのプロパティ変更通知)を停止するかどうか
        /// </summary>
        public bool IsStopViewUpdate { get; protected set; }

        /// <summary>
        /// 編集操作をUndoする
        /// </summary>
        /// <returns>操作結果</returns>
        public abstract CDtUndoRedoCommandResult UndoAction();

        /// <summary>
        /// 編集操作をRedoする
        /// </summary>
        /// <returns>操作結果</returns>
        public abstract CDtUndoRedoCommandResult RedoAction();

        /// <summary>
        /// 編集操作をUndoする (Undoバッファを通さずに戻す場合に使う)
        /// </summary>
        /// <returns>操作結果</returns>
        public CDtUndoRedoCommandResult Undo()
        {
            return this.UndoAction();
        }

        /// <summary>
        /// 編集操作をRedoする (Undoバッファを通さずにやり直す場合に使う)
        /// </summary>
        /// <returns>操作結果</returns>
        public CDtUndoRedoCommandResult Redo()
        {
            return this.RedoAction();
        }
    }
}
