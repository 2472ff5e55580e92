using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 文書の編集状態(保存が必要かどうか)を管理するクラス
    /// </summary>
    /// <remarks>
    /// The document counts as edited when an operation outside the undo buffer was reported
    /// (ModifiedExceptUndoRedo), or when the last operation of the undo buffer is not the one that was last when
    /// the document was saved. Clearing the buffer of an edited document keeps it edited. Every edit (an
    /// operation added, undone or redone, or a change outside the buffer) calls the OnEdited action.
    /// </remarks>
    public class CDtSaveManager
    {
        #region メンバ変数

        /// <summary>Undo/Redo管理</summary>
        private readonly CDtUndoRedoManager m_undoRedoManager;

        /// <summary>保存時点の最新の編集操作</summary>
        private CDtUndoRedoCommand m_savedCommand;

        /// <summary>直近の最新の編集操作</summary>
        private CDtUndoRedoCommand m_lastCommand;

        /// <summary>Undo/Redo以外で編集されたかどうか</summary>
        private bool m_modifiedExceptUndoRedo;

        /// <summary>編集時の処理</summary>
        private Action m_onEdited;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 編集状態の管理を開始する (未編集の状態から)
        /// </summary>
        /// <param name="i_undoRedoManager">文書のUndo/Redo管理</param>
        public CDtSaveManager(CDtUndoRedoManager i_undoRedoManager)
        {
            if (i_undoRedoManager == null)
            {
                throw new ArgumentNullException("i_undoRedoManager");
            }
            m_undoRedoManager = i_undoRedoManager;
            m_savedCommand = m_undoRedoManager.GetUndoCommand();
            m_lastCommand = m_savedCommand;
            m_undoRedoManager.Changed += undoRedoBufferChanged;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// iwb形式でしか保存できない情報を持っているかどうか
        /// </summary>
        public bool HasInfoOfOnlyIwbScope { get; private set; }

        #endregion

        #region メソッド

        /// <summary>
        /// 編集されているかどうか (保存後に編集されたか)
        /// </summary>
        /// <returns>編集されている場合 true</returns>
        public bool IsEdited()
        {
            return m_modifiedExceptUndoRedo || m_undoRedoManager.GetUndoCommand() != m_savedCommand;
        }

        /// <summary>
        /// Undo/Redoバッファに登録しない編集が行われたことを通知する
        /// </summary>
        public void ModifiedExceptUndoRedo()
        {
            m_modifiedExceptUndoRedo = true;
            raiseEdited();
        }

        /// <summary>
        /// 保存されたことを通知する (未編集の状態に戻す)
        /// </summary>
        public void OnSaved()
        {
            m_modifiedExceptUndoRedo = false;
            m_savedCommand = m_undoRedoManager.GetUndoCommand();
            m_lastCommand = m_savedCommand;
        }

        /// <summary>
        /// 編集時の処理を設定する
        /// </summary>
        /// <param name="i_onEdited">編集時の処理</param>
        public void SetOnEdited(Action i_onEdited)
        {
            m_onEdited = i_onEdited;
        }

        /// <summary>
        /// iwb形式でしか保存できない情報を持ったことを設定する
        /// </summary>
        public void SetHasInfoOfOnlyIwbScope()
        {
            this.HasInfoOfOnlyIwbScope = true;
        }

        /// <summary>
        /// Undo/Redoバッファが変更された
        /// </summary>
        private void undoRedoBufferChanged(object i_sender, EventArgs i_e)
        {
            bool wasEdited = m_modifiedExceptUndoRedo || m_lastCommand != m_savedCommand;
            m_lastCommand = m_undoRedoManager.GetUndoCommand();
            if (!m_undoRedoManager.CanUndo && !m_undoRedoManager.CanRedo)
            {
                // バッファの破棄: 編集状態はそのまま残す
                if (wasEdited)
                {
                    m_modifiedExceptUndoRedo = true;
                }
                else
                {
                    m_savedCommand = m_lastCommand;
                }
                return;
            }
            raiseEdited();
        }

        /// <summary>
        /// 編集時の処理を呼ぶ
        /// </summary>
        private void raiseEdited()
        {
            if (m_onEdited != null)
            {
                m_onEdited();
            }
        }

        #endregion
    }
}
