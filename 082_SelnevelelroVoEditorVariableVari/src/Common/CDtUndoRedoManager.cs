/*
 * Keeps a bounded history of undoable command groups for the variable editor, shared through one
 * lazily created instance. A caller opens a group with StartUndoRedoGroup and runs each command
 * through Do, which executes it and appends it to the open group. The caller then commits the
 * group with EndUndoRedoGroup or rolls it back with CancelUndoRedoBuffer. Committed groups sit in
 * a list where m_CurrentPosition counts how many are applied; Undo steps back through it and Redo
 * steps forward, and both refuse to run while a group is open. Each path that applies commands
 * returns the touched objects and a summary of affected pages built by getUpdateUndoRedoResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

using Selnevel.elroVo.Editor.Variable.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common;


namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// Undo/Redo処理を管理するクラスです。
    /// </summary>
    internal class CDtUndoRedoManager
    {
        #region 【宣言】

        // Buffer最大値
        private const int BUFFER_MAX = 20;


        // インスタンスです。
        static CDtUndoRedoManager s_Instance;

        // 現在位置です。
        int m_CurrentPosition = 0;

        // バッファ済みフラグです。
        bool m_CanBuffer = false;

        // UndoRedo不可フラグです。
        bool m_NotUndoRedo = false;

        // Undo/Redoグループリストです。
        private Collection<CDtUndoRedoGroup> m_UndoRedoGroupCollection = new Collection<CDtUndoRedoGroup>();

        // UndoRedoグループです。
        CDtUndoRedoGroup m_CommandGroup = null;

        /// <summary>
        /// Cached flags exposed through CanUndo and CanRedo; only methods of this class change
        /// them, so callers read these rather than inspecting the history.
        /// </summary>
        bool m_CanUndo = false;
        bool m_CanRedo = false;

        #endregion

        #region 【イベント】

        /// <summary>
        /// UndoRedoグループが確定したときに発生します。
        /// </summary>
        public event EventHandler DoEvent;

        /// <summary>
        /// Undo処理が実行されたときに発生します。
        /// </summary>
        public event EventHandler UndoEvent;

        /// <summary>
        /// Redo処理が実行されたときに発生します。
        /// </summary>
        public event EventHandler RedoEvent;

        /// <summary>
        /// 全バッファが削除されたときに発生します。
        /// </summary>
        public event EventHandler DeleteAllBufferEvent;

        #endregion

        #region 【プロパティ】

        /// <summary>
        /// 現在位置を取得します。
        /// </summary>
        public int CurrentPosition
        {
            // Ranges from 0 to the history count: groups below this index are applied, and the
            // group at this index, if any, is the next one Redo replays.
            get
            {
                return this.m_CurrentPosition;
            }
        }

        /// <summary>
        /// Undo可能かを取得または設定します。
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return this.m_CanUndo;
            }
            private set
            {
                // Assigns only on change, and no notification is raised from the setter itself;
                // the events are raised separately by the methods that change the history.
                if (this.m_CanUndo != value)
                { this.m_CanUndo = value; };
            }
        }

        /// <summary>
        /// Redo可能かを取得または設定します。
        /// </summary>
        public bool CanRedo
        {
            get
            {
                return this.m_CanRedo;
            }
            private set
            {
                if (this.m_CanRedo != value)
                { this.m_CanRedo = value; };
            }
        }

        /// <summary>
        /// バッファ済みかどうかを取得します。
        /// </summary>
        public bool CanBuffer
        {
            get
            {
                // True from StartUndoRedoGroup or StartNotUndoRedo until the group is ended,
                // cancelled or the buffer is deleted.
                return m_CanBuffer;
            }
        }

        #endregion

        #region 【公開メソッド　コンストラクタ】

        #endregion

        #region 【非公開メソッド コンストラクタ】

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public CDtUndoRedoManager()
        {
            try
            {
                // The constructor only writes entry and exit log lines; state comes from the field
                // initializers, with an empty history and position 0.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デストラクタです。
        /// </summary>
        ~CDtUndoRedoManager()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region 【公開メソッド】

        /// <summary>
        /// UndoRedoManagerを取得します。
        /// </summary>
        /// <returns>UndoRedoManager</returns>
        public static CDtUndoRedoManager GetInstance()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name));

                // Created on the first request and reused afterwards, so every caller of
                // GetInstance shares one history and one open group.
                if (s_Instance == null)
                {
                    s_Instance = new CDtUndoRedoManager();
                }
                return s_Instance;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}.{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name), "Return = {0}", s_Instance);
            }
        }

        /// <summary>
        /// アンドゥ・リドゥの新しいグループを開始し、アンドゥ・リドゥのバッファを空にします。
        /// </summary>
        public void StartUndoRedoGroup()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Groups cannot nest: a second start before EndUndoRedoGroup or
                // CancelUndoRedoBuffer throws, and the open group is left as it is.
                if (this.m_CanBuffer)
                {
                    throw new CDtInvalidOperationException("End or Cancel UndoRedoBuffer", "VRL", MethodInfo.GetCurrentMethod());
                }
                this.m_CanBuffer = true;
                // Drops the reference left by a previous EndUndoRedoGroup, which keeps pointing at
                // the group it stored; the new group is created lazily by the first Do.
                this.m_CommandGroup = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バッファされたコマンドがあるかどうか。
        /// </summary>
        public bool HasUndoRedoGroup()
        {
            bool returnValue = false;

            // True only when at least one command was added to the current group; after
            // EndUndoRedoGroup it still reports the stored group until the next start.
            if (this.m_CommandGroup != null && this.m_CommandGroup.GetCount() > 0)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Undo・Redo処理を実行します。
        /// </summary>
        /// <param name="i_Command">CDtCommand</param>
        public void Do(IUndoRedoCommand i_Command)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_Command);
                if (i_Command == null)
                {
                    throw new CDtArgumentException("i_Command null", "VRL", MethodInfo.GetCurrentMethod());
                }
                // Commands are accepted only inside an open group; Undo and Redo open one through
                // StartNotUndoRedo, so Do also works while they replay.
                if (!this.m_CanBuffer)
                {
                    throw new CDtInvalidOperationException("StartUndoBuffer", "VRL", MethodInfo.GetCurrentMethod());
                }
                try
                {
                    // The command runs before it is recorded: if its Do throws, the error is
                    // logged and rethrown and the command is not added to the group.
                    i_Command.Do();
                }
                catch (System.Exception err)
                {
                    CDtDefines.Logger.LogErrorException(err);
                    throw;
                }
                if (this.m_CommandGroup == null)
                {
                    this.m_CommandGroup = new CDtUndoRedoGroup();
                }
                this.m_CommandGroup.Add(i_Command);

                // CanUndo turns true as soon as a command is added, before the group is committed;
                // m_NotUndoRedo suppresses this while Undo or Redo is replaying.
                if (this.m_CommandGroup.GetCount() > 0 && !this.m_NotUndoRedo)
                {
                    this.CanUndo = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 全バッファを削除します。
        /// </summary>
        public void DeleteAllBuffer()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Clears committed history and closes buffering, but leaves m_CommandGroup and
                // m_NotUndoRedo as they are.
                m_UndoRedoGroupCollection.Clear();
                m_CurrentPosition = 0;
                m_CanBuffer = false;

                this.CanUndo = false;
                this.CanRedo = false;


                if (this.DeleteAllBufferEvent != null)
                {
                    this.DeleteAllBufferEvent(this, EventArgs.Empty);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 現在モードがUndoRedoBuffer開始直後であれば、そのまま元に戻す
        /// 開始直後以外なら、Undoをして、Redo処理を削除します。
        /// </summary>
        /// <returns>Undo処理を適用されたオブジェクトリスト</returns>
        public CDtVariableLibUndoRedoResult CancelUndoRedoBuffer()
        {
            CDtVariableLibUndoRedoResult undoretunValue = null;
            var undoCommandResult = new Collection<object>();
            CDtUpdateUndoRedoResult updateUndoRedoResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Buffering closes first, so Do throws after this call until a new group is
                // started, even when no command was added.
                this.m_CanBuffer = false;

                // With no command added since the start, nothing is undone and null is returned
                // instead of an empty result.
                if (m_CommandGroup != null)
                {
                    undoretunValue = new CDtVariableLibUndoRedoResult();
                    // コマンドグループを元に戻す。
                    for (int n = m_CommandGroup.GetCount() - 1; n >= 0; n--)
                    {
                        // Commands are undone last to first, and each object is collected before
                        // its Undo runs; for a group [A, B, C] the order is C, B, A.
                        IUndoRedoCommand command = m_CommandGroup.GetUndoRedoCmmand(n);
                        undoCommandResult.Add(command.GetObject());
                        command.Undo();
                    }

                    // Uses undo order as well, so page field pairs come from the earliest command
                    // in the group that supplies them.
                    updateUndoRedoResult = getUpdateUndoRedoResult(m_CommandGroup, true);
                    m_CommandGroup = null;
                    // Committed history is unchanged, so Undo stays possible only while a
                    // committed group is applied: position 2 keeps CanUndo true, position 0 makes
                    // it false.
                    this.CanUndo = this.m_CurrentPosition > 0;

                    undoretunValue.CommandResultList = undoCommandResult;
                    undoretunValue.UpdateUndoRedoResult = updateUndoRedoResult;
                }

                return undoretunValue;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", undoCommandResult);
            }
        }

        /// <summary>
        /// Undo処理を実行します。
        /// </summary>
        /// <returns>Undo処理を適用されたオブジェクトリスト</returns>
        public CDtVariableLibUndoRedoResult Undo()
        {
            CDtVariableLibUndoRedoResult undoResult = new CDtVariableLibUndoRedoResult();
            var undoCommandResult = new Collection<object>();
            CDtUpdateUndoRedoResult updateUndoRedoResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                CDtUndoRedoGroup undoRedoGroup = null;

                // Must come first, because StartNotUndoRedo below throws when buffering is open.
                if (this.m_CanBuffer)
                {
                    throw new CDtInvalidOperationException("EndUndoBuffer", "VRL", MethodInfo.GetCurrentMethod());
                }
                if (this.m_CurrentPosition <= 0)
                {
                    throw new CDtInvalidOperationException("Can't Undo", "VRL", MethodInfo.GetCurrentMethod());
                }

                // The group just below the position is the latest applied one; with 3 groups at
                // position 3, index 2 is undone and the position becomes 2.
                undoRedoGroup = this.m_UndoRedoGroupCollection[this.m_CurrentPosition - 1];
                // Opens a scratch group with m_NotUndoRedo set, so Do calls during replay are not
                // committed to history and do not touch CanUndo; the scratch group is discarded in
                // finally.
                this.StartNotUndoRedo();
                for (int n = undoRedoGroup.GetCount() - 1; n >= 0; n--)
                {
                    var command = undoRedoGroup.GetUndoRedoCmmand(n);
                    command.Undo();
                    undoCommandResult.Add(command.GetObject());
                }

                updateUndoRedoResult = getUpdateUndoRedoResult(undoRedoGroup, true);

                // The undone group now sits at the position, so it can be redone; going from
                // position 1 to 0 also disables Undo.
                CanRedo = true;
                m_CurrentPosition--;
                if (this.m_CurrentPosition <= 0)
                {
                    this.CanUndo = false;
                }

                // Raised only after the position and flags are updated, so handlers see the new
                // state.
                if (this.UndoEvent != null)
                {
                    this.UndoEvent(this, EventArgs.Empty);
                }

                undoResult.CommandResultList = undoCommandResult;
                undoResult.UpdateUndoRedoResult = updateUndoRedoResult;

                return undoResult;
            }
            finally
            {
                // Runs on every exit, so m_NotUndoRedo, m_CanBuffer and the scratch group are
                // reset even if a command's Undo throws; the position then stays unchanged.
                this.EndNotUndoRedo();
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", undoCommandResult);
            }
        }

        /// <summary>
        /// Redo処理を実行します。
        /// </summary>
        /// <returns>Redo処理を適用されたオブジェクトリスト</returns>
        public CDtVariableLibUndoRedoResult Redo()
        {
            CDtVariableLibUndoRedoResult redoResult = new CDtVariableLibUndoRedoResult();
            var redoCommandResult = new Collection<object>();
            CDtUpdateUndoRedoResult updateUndoRedoResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                CDtUndoRedoGroup undoRedoGroup = null;

                if (m_CanBuffer)
                {
                    throw new CDtInvalidOperationException("EndUndoBuffer", "VRL", MethodInfo.GetCurrentMethod());
                }

                // Nothing to redo when the position already equals the history count, as right
                // after EndUndoRedoGroup.
                if (this.m_UndoRedoGroupCollection.Count <= this.m_CurrentPosition)
                {
                    throw new CDtInvalidOperationException("Can't Redo", "VRL", MethodInfo.GetCurrentMethod());
                }

                // The group at the position is the most recently undone one; its commands replay
                // first to last, the order Do ran them in.
                undoRedoGroup = this.m_UndoRedoGroupCollection[this.m_CurrentPosition];
                this.StartNotUndoRedo();
                for (int n = 0; n < undoRedoGroup.GetCount(); n++)
                {
                    var command = undoRedoGroup.GetUndoRedoCmmand(n);
                    command.Redo();
                    redoCommandResult.Add(command.GetObject());
                }

                // Default forward order, so the last command in the group that supplies page field
                // pairs wins.
                updateUndoRedoResult = getUpdateUndoRedoResult(undoRedoGroup);

                CanUndo = true;
                this.m_CurrentPosition++;
                // With 3 groups, redoing from position 2 reaches 3 and disables Redo.
                if (this.m_UndoRedoGroupCollection.Count <= this.m_CurrentPosition)
                {
                    this.CanRedo = false;
                }

                if (this.RedoEvent != null)
                {
                    this.RedoEvent(this, EventArgs.Empty);
                }

                redoResult.CommandResultList = redoCommandResult;
                redoResult.UpdateUndoRedoResult = updateUndoRedoResult;

                return redoResult;
            }
            finally
            {
                this.EndNotUndoRedo();
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", redoCommandResult);
            }
        }

        /// <summary>
        /// アンドゥ・リドゥのグループを終了します。
        /// </summary>
        public CDtVariableLibUndoRedoResult EndUndoRedoGroup()
        {
            CDtVariableLibUndoRedoResult undoResult = new CDtVariableLibUndoRedoResult();
            CDtUpdateUndoRedoResult updateUndoRedoResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Ending requires an open group; a group with no commands is just closed, without
                // touching history or raising DoEvent.
                if (!this.m_CanBuffer)
                {
                    throw new CDtInvalidOperationException("Start UndoRedoBuffer", "VRL", MethodInfo.GetCurrentMethod());
                }

                if (this.m_CommandGroup != null)
                {
                    // Committing after an Undo discards the undone groups: with 5 groups at
                    // position 3, indices 4 and 3 are removed before the new group is appended at
                    // index 3.
                    if (this.m_CurrentPosition != this.m_UndoRedoGroupCollection.Count)   //Undoした後にRedoは残したまま、処理を行った。（＝UndoRedo以外の処理）
                    {
                        for (int n = this.m_UndoRedoGroupCollection.Count - 1; n >= this.m_CurrentPosition; n--)
                        {
                            this.m_UndoRedoGroupCollection.RemoveAt(n);
                        }
                    }
                    this.m_UndoRedoGroupCollection.Add(m_CommandGroup);
                    this.m_CurrentPosition++;
                    // History keeps at most BUFFER_MAX (20) groups: a 21st removes the oldest at
                    // index 0 and pulls the position back, so it stays 20.
                    if (this.m_UndoRedoGroupCollection.Count > CDtUndoRedoManager.BUFFER_MAX)
                    {
                        this.m_UndoRedoGroupCollection.RemoveAt(0);
                        this.m_CurrentPosition--;
                    }

                    // Outside a replay, a fresh commit makes the new group undoable and leaves
                    // nothing to redo.
                    if (!this.m_NotUndoRedo)
                    {
                        this.CanUndo = true;
                        this.CanRedo = false;
                    }

                    if (this.DoEvent != null)
                    {
                        this.DoEvent(this, EventArgs.Empty);
                    }

                    // Built in forward order after DoEvent has fired; m_CommandGroup is not
                    // cleared here and keeps pointing at the stored group.
                    updateUndoRedoResult = getUpdateUndoRedoResult(m_CommandGroup);
                }

                // Closes buffering in both branches, so the next group needs a new
                // StartUndoRedoGroup.
                this.m_CanBuffer = false;

                undoResult.UpdateUndoRedoResult = updateUndoRedoResult;
                return undoResult;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region 【非公開メソッド】

        /// <summary>
        /// UndoRedoの実行結果よりUI更新に必要な情報テーブルを生成します。
        /// </summary>
        private static CDtUpdateUndoRedoResult getUpdateUndoRedoResult(CDtUndoRedoGroup undoRedoGroup, bool undo = false)
        {
            CDtUpdateUndoRedoResult updateUndoRedoResult = new CDtUpdateUndoRedoResult();
            var updatePageIndexes = new List<int>();
            IList<CDtPageFieldPair> pageFieldPairs = null;
            bool needcheckCanVariablePrint = false;

            // A null group yields a result with no page list, no pairs and NeedCheckVariablePrint
            // false.
            if (undoRedoGroup != null)
            {
                Collection<IUndoRedoCommand> commandList = new Collection<IUndoRedoCommand>();
                // Undo walks the group in reverse to match the replay order; this decides which
                // command's page field pairs are kept.
                if (undo)
                {
                    for (int i = undoRedoGroup.GetCount() - 1; i >= 0; i--)
                    {
                        commandList.Add(undoRedoGroup.GetUndoRedoCmmand(i));
                    }
                }
                else
                {
                    for (int j = 0; j < undoRedoGroup.GetCount(); j++)
                    {
                        commandList.Add(undoRedoGroup.GetUndoRedoCmmand(j));
                    }
                }

                foreach (var undoRedoCommand in commandList)
                {
                    var command = undoRedoCommand as CDtUndoRedoCommand;
                    if (command != null)
                    {
                        // Collects each page index once and skips -1; commands that are not
                        // CDtUndoRedoCommand add no page.
                        if (!updatePageIndexes.Contains(command.PageIndex))
                        {
                            if (command.PageIndex != -1)
                            {
                                updatePageIndexes.Add(command.PageIndex);
                            }
                        }
                        // One command asking for the check is enough to set the flag for the whole
                        // group.
                        if (command.NeedCheckCanVariablePrint)
                        {
                            needcheckCanVariablePrint = true;
                        }
                    }

                    var pairCommand = undoRedoCommand as CDtUndoRedoChangePageFieldsPairCommand;
                    if (pairCommand != null)
                    {
                        var tmpPageFieldPairs = pairCommand.GetPageFieldsPairs();
                        // Later non-null pairs overwrite earlier ones, so the last supplier in
                        // walk order wins.
                        if (tmpPageFieldPairs != null)
                        {
                            pageFieldPairs = tmpPageFieldPairs;
                        }
                    }
                }

                // Page indexes 3, -1, 1, 3 become the list [1, 3].
                updatePageIndexes.Sort();
            }

            // An empty page list or missing pairs leave those properties unset instead of
            // assigning empty values.
            if (updatePageIndexes.Count() > 0)
            {
                updateUndoRedoResult.UpdatePageList= updatePageIndexes;
            }

            if (pageFieldPairs != null)
            {
                updateUndoRedoResult.PageFieldPairList = pageFieldPairs;
            }

            updateUndoRedoResult.NeedCheckVariablePrint = needcheckCanVariablePrint;

            return updateUndoRedoResult;
        }

        /// <summary>
        /// アプリケーションが挙動するUndoRedo処理を使用せずに、改変する必要がある場合におこないます。
        /// 非公開メソッドの処理のために、本メソッドを使用してください。
        /// </summary>
        internal void StartNotUndoRedo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                // Cannot start while any group is open, which is why Undo and Redo check
                // m_CanBuffer before calling it.
                if (this.m_CanBuffer)
                {
                    throw new CDtInvalidOperationException("End or Cancel UndoRedoBuffer", "VRL", MethodInfo.GetCurrentMethod());
                }
                this.m_NotUndoRedo = true;
                this.m_CanBuffer = true;
                // The group is created at once rather than by the first Do; whatever is added to
                // it is thrown away by EndNotUndoRedo.
                this.m_CommandGroup = new CDtUndoRedoGroup();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アプリケーションが挙動するUndoRedo処理を使用せずに、改変する必要がある場合におこないます。
        /// 非公開メソッドの処理のために、本メソッドを使用してください。
        /// </summary>
        internal void EndNotUndoRedo()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
                this.m_NotUndoRedo = false;
                this.m_CanBuffer = false;
                // Empties the group's contents before dropping the reference, so commands added
                // during replay do not remain in it.
                if (this.m_CommandGroup != null)
                {
                    this.m_CommandGroup.Clear();
                    this.m_CommandGroup = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
