/*
 * Keeps a straight-line edit history with a cursor on the last applied command. Undo runs the
 * command at the cursor and steps back, and Redo runs the one after the cursor and steps forward.
 * Adding a command first drops every entry past the cursor, so the history never branches. Through
 * these methods the cursor stays between -1, meaning nothing is applied, and Count-1.
 * DeleteAllBuffer empties the history and passes the call on to the registered children. Dispose
 * clears and nulls the list, after which no member that reads it can be used.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common.UndoRedo
{
    public class CDtEditUndoRedoManager : IDisposable
    {
        /// <summary>
        ///  ログ用
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtEditUndoRedoManager";

        /// <summary>
        /// 編集操作で実行したUndoRedoコマンドを格納する一覧
        /// </summary>
        List<IDtEditUndoRedoCommand> _undoRedoItemList;

        /// <summary>
        /// 現在の編集状態を指すインデックス
        /// </summary>
        private int m_undoRedoIndex = -1;

        /// <summary>
        /// undo/redoバッファが格納されているバッファ数を取得します。
        /// </summary>
        public int BufferCount
        {
            get
            {
                return _undoRedoItemList.Count;
            }
        }

        /// <summary>
        /// 編集操作で実行したUndoRedoコマンドを格納する一覧la取得
        /// </summary>
        protected IList<IDtEditUndoRedoCommand> UndoRedoItemList
        {
            get
            {
                // Subclasses get the live list, not a copy. Changing it directly does not move
                // m_undoRedoIndex, so the Count checks in CanUndo and CanRedo are what keep a
                // stale cursor from indexing past the end.
                return _undoRedoItemList; 
            }
        }

        /// <summary>
        /// 子クラスにわたすインスタンス
        /// </summary>
        private IList<IDtEditUndoRedoManagerChild> m_undoRedoManagerChildren;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtEditUndoRedoManager()
            : base()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.CDtEditUndoRedoManager");

                // The two lists are created here rather than at their declarations. The
                // constructor logs its start and end around this setup.
                _undoRedoItemList = new List<IDtEditUndoRedoCommand>();
                m_undoRedoManagerChildren = new List<IDtEditUndoRedoManagerChild>();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.CDtEditUndoRedoManager");
            }
        }

        #region 破棄処理
        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Disposeパターンによるインスタンス破棄処理
        /// </summary>
        /// <param name="i_disposing">manage/unmanage領域区別判定</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Disposed済み判定
            if (i_disposing)
            {
                // 最初のDisposeなら
                if (!this.m_disposed)
                {
                    // Only the command list is cleared and released. The cursor and the child list
                    // are left unchanged.
                    this._undoRedoItemList.Clear();
                    this._undoRedoItemList = null;
                }
                // The flag is set only on the disposing path, so a second Dispose skips the Clear
                // and does not touch the list that is now null.
                m_disposed = true;
            }
        }

        /// <summary>
        /// インスタンスを破棄します。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.Dispose");

                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.Dispose");
            }
        }
        #endregion

        #region Undo/Redo対象データを追加するメソッド
        /// <summary>
        /// Undoコマンドを配列に追加します。
        /// こちらのメソッドは保有している_undoRedoItemListを使用するため、
        /// 子クラスで使用するメソッドです。
        /// </summary>
        /// <param name="i_undoRedoCommand">Undoキューに格納する変更情報</param>
        /// <exception cref="ArgumentNullException">i_undoRedoCommandがnullの場合</exception>
        public void AddUndoCommand(IDtEditUndoRedoCommand i_undoRedoCommand)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.AddUndoCommand", "Argument1 = {0}", i_undoRedoCommand);

                // 引数の調査
                if (i_undoRedoCommand == null)
                {
                    // 引数エラー例外発生:Argument01
                    throw new ArgumentNullException("i_undoRedoCommand");
                }

                //Undoで配列から取得したインスタンスを削除した場合に備えて
                //現在の位置から先に存在している配列情報をクリア
                int forwardIndex = m_undoRedoIndex + 1;
                // Example: 5 commands with the cursor at 1, after three undos, give forwardIndex 2
                // and remove 3 entries. The new command then lands at index 2 and the cursor moves
                // to 2. With nothing undone, forwardIndex equals Count and nothing is removed.
                if (forwardIndex < _undoRedoItemList.Count)
                {
                    int deleteNum = _undoRedoItemList.Count - forwardIndex;
                    _undoRedoItemList.RemoveRange(forwardIndex, deleteNum);
                }

                // 変更情報を配列に格納
                _undoRedoItemList.Add(i_undoRedoCommand);

                //現在の位置を示す配列のインデックスを更新
                m_undoRedoIndex++;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.AddUndoCommand");
            }
        }
        #endregion

        #region Undo/Redoを実行するメソッド
        /// <summary>
        /// Undo処理を行います。
        /// </summary>
        /// <returns>変更対象がnullとなっているか判定。≒どこかの処理でUndo対象が操作をされたか</returns>
        /// <exception cref="InvalidOperationException">Undo処理を行うことができない場合</exception>
        public CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs eventParam = null;

            // If the command's Undo throws, the decrement is skipped and the cursor stays put. The
            // exception passes on after the finally logs a null return.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.Undo");

                // 配列から取得して判定
                if (CanUndo())
                {
                    // Undo
                    eventParam = _undoRedoItemList[m_undoRedoIndex].Undo();

                    // Undo成功したので、見るdata位置を前に１つ移動
                    m_undoRedoIndex--;
                }
                else
                {
                    // 無効操作で例外発生:結果1
                    throw new InvalidOperationException("UndoCommandが存在しません");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.Undo", "Return = {0}", eventParam);
            }
            // The returned value comes from the command itself and may be null; this method does
            // not check or use it.
            return eventParam;
        }

        /// <summary>
        /// Redo処理を行います。
        /// </summary>
        /// <returns>変更対象がnullとなっているか判定。≒どこかの処理でRedo対象が操作をされたか</returns>
        /// <exception cref="InvalidOperationException">Redo処理を行うことができない場合</exception>
        public CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs eventParam = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.Redo");

                // Redo targets the entry just after the cursor. Example: with 3 commands and the
                // cursor at 0, entry 1 is redone and the cursor becomes 1. As with Undo, the
                // cursor moves only if the command returns without throwing.
                if (CanRedo())
                {
                    // Redo
                    eventParam = _undoRedoItemList[m_undoRedoIndex + 1].Redo();

                    // Redoが成功したので、見るdata位置を次に１つ移動
                    m_undoRedoIndex++;
                }
                else
                {
                    // 無効操作で例外発生:結果1
                    throw new InvalidOperationException("RedoCommandが存在しません");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.Redo", "Return = {0}", eventParam);
            }
            return eventParam;
        }
        #endregion

        #region Undo/Redo情報をクリアするメソッド
        /// <summary>
        /// 全Undo/Redo情報を破棄します。
        /// </summary>
        public void DeleteAllBuffer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.DeleteAllBuffer");

                _undoRedoItemList.Clear();
                // Resetting to -1 keeps the cursor in step with the now empty list; without it,
                // CanRedo would check against a count of zero with an old index.
                m_undoRedoIndex = -1;

                // 子クラスでDeleteAllBufferを呼び出す
                foreach (IDtEditUndoRedoManagerChild child in m_undoRedoManagerChildren)
                {
                    // Children are called in the order they were added, after this manager's own
                    // history is already empty. An exception from one child stops the calls to the
                    // children after it.
                    child.DeleteAllBuffer();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.DeleteAllBuffer");
            }
        }

        /// <summary>
        /// 現在のindexより先の全Redo情報を破棄する。
        /// </summary>
        public void DeleteForwardAllBuffer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.DeleteForwardAllBuffer");

                //編集途中の配列削除処理
                int deleteIndex = m_undoRedoIndex + 1;
                // This equals Count - deleteIndex. Example: 5 commands with index 2 gives
                // deleteIndex 3 and deleteCount 2. When nothing has been undone, deleteCount is 0 and the call
                // throws rather than doing nothing. The index is left as it is, because only
                // entries after it are removed.
                int deleteCount = _undoRedoItemList.Count - 1 - deleteIndex + 1;
                if (deleteCount <= 0)
                {
                    // 無効操作で例外発生:結果1
                    throw new InvalidOperationException("削除対象のbufferが存在しません");
                }
                // Unlike AddUndoCommand, this removal throws when there is nothing to remove
                // instead of doing nothing.
                _undoRedoItemList.RemoveRange(deleteIndex, deleteCount);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.DeleteForwardAllBuffer");
            }
        }
        #endregion

        #region Undo/Redoを行うことができるか判定するメソッド
        /// <summary>
        /// Undo操作を行うことができるか判定するメソッド
        /// </summary>
        /// <returns>true：Undo操作可能、false：Undo操作不可能</returns>
        public bool CanUndo()
        {
            // Undo needs the cursor on an existing entry. At -1, when nothing has been applied or
            // everything has been undone, this returns false and Undo throws.
            bool bCanUndo = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.CanUndo");

                // Undo可能な形で対象を保持しているか判定
                if (0 <= m_undoRedoIndex
                    && m_undoRedoIndex < _undoRedoItemList.Count)
                {
                    // Undo可能
                    bCanUndo = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.CanUndo", "Return = {0}", bCanUndo);
            }
            return bCanUndo;
        }

        /// <summary>
        /// Redo操作を行うことができるか判定するメソッド
        /// </summary>
        /// <returns>true：Redo操作可能、false：Redo操作不可能</returns>
        public bool CanRedo()
        {
            // Redo needs an entry after the cursor. -1 is allowed so that the first command can be
            // redone after everything has been undone. At Count-1 this returns false.
            bool bCanRedo = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtEditUndoRedoManager.CanRedo");

                // Redo可能な形で対象を保持しているか判定(配列内要素数-1 > 見る位置→見る位置が配列数を超えなければ大丈夫)
                if (-1 <= m_undoRedoIndex
                    && m_undoRedoIndex < _undoRedoItemList.Count - 1)
                {
                    // Redo可能
                    bCanRedo = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtEditUndoRedoManager.CanRedo", "Return = {0}", bCanRedo);
            }
            return bCanRedo;
        }
        #endregion

        public void AddChild(IDtEditUndoRedoManagerChild i_chlid)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // A null child is ignored, and a child already in the list is not added again, so
                // each child receives DeleteAllBuffer at most once per call. Contains uses the
                // child's own equality.
                if (i_chlid != null && !m_undoRedoManagerChildren.Contains(i_chlid))
                {
                    m_undoRedoManagerChildren.Add(i_chlid);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
    }
}
