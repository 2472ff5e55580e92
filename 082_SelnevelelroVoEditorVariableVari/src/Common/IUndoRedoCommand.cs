namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// Undo/Redo可能なコマンドのインターフェースです。
    /// </summary>
    public interface IUndoRedoCommand
    {
        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        void Do();

        /// <summary>
        /// コマンドを元に戻します。
        /// </summary>
        void Undo();

        /// <summary>
        /// コマンドをやり直します。
        /// </summary>
        void Redo();

        /// <summary>
        /// コマンドの対象オブジェクトを取得します。
        /// </summary>
        /// <returns>対象オブジェクト</returns>
        object GetObject();
    }
}
