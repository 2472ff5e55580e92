using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// エディタ1ウィンドウ分のUndo/Redoバッファを管理するクラス
    /// </summary>
    /// <remarks>
    /// AddCommand puts an executed operation on the undo stack and empties the redo stack. Undo takes the last
    /// operation, undoes it and moves it to the redo stack; Redo does the reverse. An operation that throws
    /// stays where it was. Changed is raised after every change of the buffer.
    /// </remarks>
    public class CDtUndoRedoManager
    {
        #region メンバ変数

        /// <summary>Undoバッファ (末尾が最新)</summary>
        private readonly List<CDtUndoRedoCommand> m_undoList = new List<CDtUndoRedoCommand>();

        /// <summary>Redoバッファ (末尾が最新)</summary>
        private readonly List<CDtUndoRedoCommand> m_redoList = new List<CDtUndoRedoCommand>();

        #endregion

        #region イベント

        /// <summary>
        /// バッファが変更された
        /// </summary>
        internal event EventHandler Changed;

        #endregion

        #region プロパティ

        /// <summary>
        /// Undo可能かどうか
        /// </summary>
        public bool CanUndo
        {
            get { return m_undoList.Count > 0; }
        }

        /// <summary>
        /// Redo可能かどうか
        /// </summary>
        public bool CanRedo
        {
            get { return m_redoList.Count > 0; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 実行済みの編集操作を登録する (Redoバッファは破棄する)
        /// </summary>
        /// <param name="i_command">編集操作</param>
        public void AddCommand(CDtUndoRedoCommand i_command)
        {
            if (i_command == null)
            {
                throw new ArgumentNullException("i_command");
            }
            m_undoList.Add(i_command);
            m_redoList.Clear();
            onChanged();
        }

        /// <summary>
        /// 次にUndoされる編集操作を取得する
        /// </summary>
        /// <returns>編集操作 (ない場合は null)</returns>
        public CDtUndoRedoCommand GetUndoCommand()
        {
            return m_undoList.Count > 0 ? m_undoList[m_undoList.Count - 1] : null;
        }

        /// <summary>
        /// 次にRedoされる編集操作を取得する
        /// </summary>
        /// <returns>編集操作 (ない場合は null)</returns>
        public CDtUndoRedoCommand GetRedoCommand()
        {
            return m_redoList.Count > 0 ? m_redoList[m_redoList.Count - 1] : null;
        }

        /// <summary>
        /// 最新の編集操作をUndoする
        /// </summary>
        /// <returns>操作結果</returns>
        public CDtUndoRedoCommandResult Undo()
        {
            CDtUndoRedoCommand command = GetUndoCommand();
            if (command == null)
            {
                throw new InvalidOperationException("There is no operation to undo.");
            }
            CDtUndoRedoCommandResult result = command.UndoAction();
            m_undoList.RemoveAt(m_undoList.Count - 1);
            m_redoList.Add(command);
            onChanged();
            return result;
        }

        /// <summary>
        /// 最後にUndoした編集操作をRedoする
        /// </summary>
        /// <returns>操作結果</returns>
        public CDtUndoRedoCommandResult Redo()
        {
            CDtUndoRedoCommand command = GetRedoCommand();
            if (command == null)
            {
                throw new InvalidOperationException("There is no operation to redo.");
            }
            CDtUndoRedoCommandResult result = command.RedoAction();
            m_redoList.RemoveAt(m_redoList.Count - 1);
            m_undoList.Add(command);
            onChanged();
            return result;
        }

        /// <summary>
        /// Undo/Redoバッファを破棄する
        /// </summary>
        public void ClearBuffer()
        {
            m_undoList.Clear();
            m_redoList.Clear();
            onChanged();
        }

        /// <summary>
        /// バッファの変更を通知する
        /// </summary>
        private void onChanged()
        {
            EventHandler handler = this.Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
