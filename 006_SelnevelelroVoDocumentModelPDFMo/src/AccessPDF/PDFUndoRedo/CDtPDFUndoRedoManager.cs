/*
 * Keeps a linear history of edit commands with a cursor, m_undoRedoIndex, that points at the last
 * applied command, or -1 when none is applied. AddUndoCommand drops any commands after the cursor
 * before appending. Undo runs the command at the cursor and moves the cursor back; Redo runs the
 * next command and moves it forward. CanUndo and CanRedo compare the cursor with the list, and
 * Undo and Redo throw InvalidOperationException when those checks fail. Each public method writes
 * a start and an end log entry, the end one in a finally block so it is also written when an
 * exception leaves the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// PDFのページ編集時のUNDO・REDOコマンドを管理するクラス
    /// </summary>
    internal class CDtPDFUndoRedoManager : IDisposable
    {

        #region メンバー変数

        /// <summary>
        /// 内部の履歴情報リスト
        /// </summary>
        private List<IDtEditUndoRedoCommand> m_undoRedoItemList;
              
        /// <summary>
        /// UNDO・REDO情報を指し示すインデックス
        /// </summary>
        private int m_undoRedoIndex = -1;

        /// <summary>
        /// デストラクタ削除フラグ
        /// </summary>
        private bool m_dispose;

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPDFUndoRedoManager";
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFUndoRedoManager()
        {
            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.CDtPDFUndoRedoManager", null);

                m_undoRedoItemList = new List<IDtEditUndoRedoCommand>();
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.CDtPDFUndoRedoManager", null);
            }
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// Only the first call with true clears and drops the list; m_dispose makes later calls do
        /// nothing, and a call with false does nothing at all. Once the list field is null, the
        /// other methods that read it can no longer be used.
        /// </summary>
        protected virtual void dispose(bool i_dispose)
        {
            if (i_dispose)
            {
                if (!m_dispose)
                {
                    m_undoRedoItemList.Clear();
                    m_undoRedoItemList = null;
                }
                m_dispose = true;
            }
        }
        #endregion

        #region IDisposable メンバ
        /// <summary>
        /// アンマネージリソースの解放処理
        /// </summary>
        public void Dispose()
        {
            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.Dispose", null);

                dispose(true);
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.Dispose", null);
            }
        }
        #endregion
    
        #region メソッド

        /// <summary>
        /// UNDO・REDO情報を追加する
        /// </summary>
        /// <param name="i_undoRedoCommand">UNDO・REDO情報</param>
        public void AddUndoCommand(IDtEditUndoRedoCommand i_undoRedoCommand)
        {
            try
            {

                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.AddUndoCommand", "Argument1 = {0}", i_undoRedoCommand);

                if (null == i_undoRedoCommand)
                {
                    throw new ArgumentNullException("i_undoRedoCommand");
                }

                // Adding after undos discards the redo history. Example: 5 commands with the
                // cursor at 2 after two undos. nextIndex is 3, entries 3 and 4 are removed, the
                // new command becomes entry 3 and the cursor moves to 3.
                int nextIndex = this.m_undoRedoIndex + 1;
                if (nextIndex < this.m_undoRedoItemList.Count)
                {
                    // UNDO・REDO情報を追加する位置より後の情報を削除する
                    int count = this.m_undoRedoItemList.Count - nextIndex;
                    this.m_undoRedoItemList.RemoveRange(nextIndex, count);
                }

                // UNDO・REDO情報を追加する
                this.m_undoRedoItemList.Add(i_undoRedoCommand);

                // The cursor ends on the command just added, so the next Undo runs that command's
                // Undo and CanRedo is false.
                this.m_undoRedoIndex++;
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.AddUndoCommand", null);
            }
        }

        /// <summary>
        /// Undoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs result = null;

            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.Undo", null);

                if (CanUndo())
                {
                    // The cursor moves only after the command returns. If the command's Undo
                    // throws, the cursor stays on it and the history is unchanged.
                    result = m_undoRedoItemList[m_undoRedoIndex].Undo();
                    m_undoRedoIndex--;
                }
                else
                {
                    // アンドゥ動作不可はSystemExceptionとしてスローする
                    throw new InvalidOperationException("Undo");
                }
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.Undo", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Redoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs result = null;

            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.Redo", null);

                if (CanRedo())
                {
                    // The command after the cursor is the next one to reapply. As with Undo, the
                    // cursor moves only if that command's Redo returns normally.
                    result = m_undoRedoItemList[m_undoRedoIndex + 1].Redo();
                    m_undoRedoIndex++;
                }
                else
                {
                    // リドゥ動作不可はSystemExceptionとしてスローする
                    throw new InvalidOperationException("Redo");
                }
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.Redo", "Return = {0}", result);
            }

            return result;
        }


        /// <summary>
        /// 全てのバッファーを削除する
        /// </summary>
        public void DeleteAllBuffer()
        {
            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.DeleteAllBuffer", null);
                // Empties the history and puts the cursor back to -1, so both CanUndo and CanRedo
                // return false until a command is added.
                m_undoRedoItemList.Clear();
                m_undoRedoIndex = -1;
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.DeleteAllBuffer", null);
            }
        }

        /// <summary>
        /// 最新のUNDO・REDO情報を削除する
        /// </summary>
        public void DeleteForwardAllBuffer()
        {
            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.DeleteNewBuffer", null);
                // Removes only the last entry and keeps m_undoRedoIndex within the list. On an empty
                // list RemoveAt(-1) throws ArgumentOutOfRangeException.
                int removeTargetIndex = m_undoRedoItemList.Count - 1;
                this.m_undoRedoItemList.RemoveAt(removeTargetIndex);
                // Example: 3 commands with the cursor at 2. After the removal the count is 2, so
                // the cursor drops to 1; with the cursor at 0 it is left as is.
                if (m_undoRedoIndex >= m_undoRedoItemList.Count)
                {
                    m_undoRedoIndex = m_undoRedoItemList.Count - 1;
                }
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.DeleteNewBuffer", null);
            }
        }

        /// <summary>
        /// Undoを実行できるか
        /// </summary>
        public bool CanUndo()
        {
            bool result = false;

            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.CanUndo", null);
                // True when the cursor points at an existing entry. A cursor of -1, meaning every
                // command has been undone or none was added, gives false.
                if ((0 <= m_undoRedoIndex)
                    && (m_undoRedoIndex < m_undoRedoItemList.Count))
                {
                    result = true;
                }
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.CanUndo", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Redoを実行できるか
        /// </summary>
        public bool CanRedo()
        {
            bool result = false;
            try
            {
                // 関数開始ログ
                CDtDefines.LOGGER.LogFunctionStart("CDtPDFUndoRedoManager.CanRedo", null);
                // True while an entry exists after the cursor. Example with 3 commands: a cursor
                // of -1 after undoing all gives -1 < 2, so true; a cursor of 2 gives 2 < 2, so
                // false.
                if ((-1 <= m_undoRedoIndex)
                    && (m_undoRedoIndex < m_undoRedoItemList.Count - 1))
                {
                    result = true;
                }
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPDFUndoRedoManager.CanRedo", "Return = {0}", result);
            }
            return result;
        }

        #endregion

    }

}
