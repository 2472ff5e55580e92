namespace Selnevel.elroVo.DocumentModel.Common.UndoRedo
{
    /// <summary>
    /// 編集操作のUndo/Redoコマンドのインターフェース。
    /// </summary>
    public interface IDtEditUndoRedoCommand
    {
        /// <summary>
        /// Undo時に処理を実施するメソッド
        /// </summary>
        /// <returns>変更情報(正常時)・null(失敗時)</returns>
        /// <exception cref="Exceptions.CDtRestoreImpossibleException">復元不可能エラー</exception>
        CDtChangeEventArgs Undo();

        /// <summary>
        /// Redo時に処理を実施するメソッド
        /// </summary>
        /// <returns>変更情報(正常時)・null(失敗時)</returns>
        /// <exception cref="Exceptions.CDtRestoreImpossibleException">復元不可能エラー</exception>
        CDtChangeEventArgs Redo();
    }
}
