/*
 * Keeps a bounded linear history of image edit commands and drives undo and redo over it. Do runs
 * a command and only then registers it. m_lastCommandIndex marks the most recently applied
 * command, or -1 when none is applied. Undo steps the index back and Redo steps it forward.
 * Registering a new command first discards every entry after the index, calling Remove on each
 * discarded command, then trims the oldest entry once the list holds more than twelve.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.ImageModel.Internal.Command
{
    /// <summary>
    /// 画像編集コマンドの操作処理を管理するクラス
    /// </summary>
    internal class CDtImageCommandManager : IDtEditUndoRedoManagerChild
    {
        /// <summary>
        /// クラスの文字列
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageCommandManager";

        /// <summary>
        /// UNDO, REDOのバッファサイズ
        /// </summary>
        private const int BUFFER_MAX = 12;

        /// <summary>
        /// 登録済みの画像編集コマンドのリスト
        /// </summary>
        private List<IDtImageCommand> m_commandList = null;

        /// <summary>
        /// アンドゥ可能かどうか
        /// </summary>
        public bool CanUndo
        {
            get
            {
                // Undo is possible when the index points at an applied command inside the list.
                // With an empty list or an index of -1, it is false.
                return 0 <= this.m_lastCommandIndex && (this.m_lastCommandIndex < this.m_commandList.Count);
            }
        }

        /// <summary>
        /// リドゥ可能かどうか
        /// </summary>
        public bool CanRedo
        {
            get
            {
                // Redo is possible when a command exists after the index. For example, with three
                // commands and index 1, list[2] can be redone, but at index 2 nothing can. Index
                // -1 with a non-empty list allows redoing list[0].
                return -1 <= this.m_lastCommandIndex && (this.m_lastCommandIndex < (this.m_commandList.Count - 1));
            }
        }

        /// <summary>
        /// 現在操作しているUNDO, REDOのインデックス
        /// </summary>
        private int m_lastCommandIndex = -1;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImageCommandManager()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                this.m_commandList = new List<IDtImageCommand>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// コマンドを編集追加
        /// </summary>
        /// <param name="i_command">画像編集を行うコマンドオブジェクト</param>
        /// <returns>変更データ情報</returns>
        public CDtChangeEventArgs Do(IDtImageCommand i_command)
        {
            CDtChangeEventArgs retVal = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_command);

                // The command runs before it is registered, so an exception from Do skips
                // addCommand and leaves the history unchanged.
                retVal = i_command.Do();

                this.addCommand(i_command);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 画像編集コマンドをアンドゥ処理する
        /// </summary>
        /// <returns>変更データ情報　アンドゥ処理できない場合は、nullを返す</returns>
        public CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs retVal = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                if (this.CanUndo == true)
                {
                    // The command at the index is undone first, and the index moves only after
                    // that call returns. A throwing Undo therefore leaves the index where it was.
                    retVal = this.m_commandList[this.m_lastCommandIndex].Undo();
                    this.m_lastCommandIndex--;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// 画像編集コマンドをリドゥ処理する
        /// </summary>
        /// <returns>変更データ情報　リドゥ処理できない場合は、nullを返す</returns>
        public CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs retVal = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                if (this.CanRedo == true)
                {
                    // Redo applies the command just after the index, then advances the index onto
                    // it.
                    retVal = this.m_commandList[this.m_lastCommandIndex + 1].Redo();
                    this.m_lastCommandIndex++;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", retVal);
            }

            return retVal;
        }

        /// <summary>
        /// アンドゥ、リドゥのバッファを削除します
        /// </summary>
        public void DeleteAllBuffer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // This restores the empty state the constructor creates, so CanUndo and CanRedo
                // both become false.
                this.m_commandList.Clear();
                this.m_lastCommandIndex = -1;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 画像編集コマンドを登録する
        /// </summary>
        /// <param name="i_command">編集コマンド</param>
        private void addCommand(IDtImageCommand i_command)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_command);

                // This is true only when undone commands sit after the index. A new edit makes
                // them unreachable, so they are released with Remove and cut from the list.
                // Example: five commands at index 2 give startIdx 3 and count 2, removing list[3]
                // and list[4].
                if (this.m_lastCommandIndex < (this.m_commandList.Count - 1))
                {
                    int startIdx = this.m_lastCommandIndex + 1;
                    int count = this.m_commandList.Count - startIdx;
                    for (int i = startIdx; i < this.m_commandList.Count; i++)
                    {
                        // Remove is declared on CDtImageCommand, not on IDtImageCommand, so only
                        // commands of that base type get Remove called here.
                        CDtImageCommand discardCommand = this.m_commandList[i] as CDtImageCommand;
                        if (discardCommand != null)
                        {
                            discardCommand.Remove();
                        }
                    }
                    this.m_commandList.RemoveRange(startIdx, count);

                }
                // Appending and incrementing keeps the index on the new command, which is always
                // the last entry after this step.
                this.m_commandList.Add(i_command);
                this.m_lastCommandIndex++;

                // Example: twelve stored commands at index 11. Adding one makes thirteen at index
                // 12, so list[0] is released and removed, and the index drops back to 11, still
                // pointing at the same command.
                if (this.m_commandList.Count > BUFFER_MAX)
                {
                    CDtImageCommand removeCommand = this.m_commandList[0] as CDtImageCommand;
                    if (removeCommand != null)
                    {
                        removeCommand.Remove();
                    }
                    this.m_commandList.RemoveAt(0);
                    this.m_lastCommandIndex--;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
