namespace Selnevel.elroVo.DocumentModel.Common.UndoRedo
{
    /// <summary>
    /// CDtEditUndoRedoManager に子として登録され、Undo/Redo情報の全破棄に連動する管理クラスのインターフェース。
    /// </summary>
    public interface IDtEditUndoRedoManagerChild
    {
        /// <summary>
        /// 全Undo/Redo情報を破棄します。
        /// </summary>
        void DeleteAllBuffer();
    }
}
