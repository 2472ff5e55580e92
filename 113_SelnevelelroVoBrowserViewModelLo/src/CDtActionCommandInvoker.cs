/*
 * Keeps the list of running action commands, decides whether a new command may start, and works
 * out the mouse cursor of the main and search windows from that list and three flags.
 * PushActionCommand is the main entry point: it may cancel or wait on running list-get commands,
 * then adds the command to m_executingCommandList and calls Execute. The command stays in the list
 * until DeleteActionCommand removes it, which also recomputes the cursor. The cancel and query
 * methods walk the same list, and most of them filter by the window a command was run from. The
 * list is only touched under m_lockObject, and the waiting loops pump messages with
 * CDtBrowserUtility.DoEvents while holding it; a C# lock is re-entrant for its owning thread, so
 * code run by DoEvents on that thread can still call back into this class.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

using Selnevel.iW.Common.Library.Log;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// IDtActionCommandInvokableの実行を管理するクラス
    /// </summary>
    public class CDtActionCommandInvoker
    {
        /// <summary>
        /// 実行中のコマンドリスト
        /// </summary>
        private volatile Collection<IDtActionCommandInvokable> m_executingCommandList = new Collection<IDtActionCommandInvokable>();
        /// <summary>
        /// 実行中の管理対象外のコマンドリスト
        /// </summary>
        private volatile Collection<IDtActionCommandInvokable> m_executingNonManageCommandList = new Collection<IDtActionCommandInvokable>();
        /// <summary>
        /// 論理ViewModel
        /// </summary>
        private CDtLogicViewModel m_logicViewModel = null;

        /// <summary>
        /// デフォルトカーソルを取得する
        /// </summary>
        public Cursor DefaultCursor
        {
            // The default cursor is the Mouse.OverrideCursor in effect when this instance was
            // built, which is null if no override was set then. setMouseCursor,
            // setMouseCursorOnSearchWindow and GetMouseCursor fall back to it when nothing else
            // applies.
            get { return m_defaultCursor; }
        }
        /// <summary>
        /// デフォルトカーソル
        /// </summary>
        private Cursor m_defaultCursor = Mouse.OverrideCursor;
        /// <summary>
        /// ウインドウクローズ中かを設定・取得する
        /// </summary>
        public bool IsWindowClosing 
        {
            get { return m_isWindowClosing; }
            set 
            {
                // Setting the flag recomputes only the main window cursor. While the flag is true,
                // setMouseCursor shows Wait, and PushActionCommand and ExecuteActionCommand refuse
                // new commands.
                m_isWindowClosing = value;
                this.setMouseCursor(); 
            }
        }
        /// <summary>
        /// ウインドウクローズ中
        /// </summary>
        private volatile bool m_isWindowClosing = false;
        /// <summary>
        /// 待機カーソルを設定・取得する
        /// </summary>
        public bool CursorWaitSetting 
        {
            get { return m_cursorWaitSetting; }
            set
            {
                // The wait flag forces Wait on both windows, but only the main window is refreshed
                // here. The search window picks the flag up the next time
                // setMouseCursorOnSearchWindow runs, for example from PushActionCommand or
                // DeleteActionCommand.
                m_cursorWaitSetting = value;
                this.setMouseCursor();
            }
        }
        /// <summary>
        /// 待機カーソル設定中
        /// </summary>
        private volatile bool m_cursorWaitSetting = false;
        /// <summary>
        /// 起動カーソルを設定・取得する(ここでのみ制御する)
        /// </summary>
        public bool CursorAppStartingSettings
        {
            get { return m_cursorAppStartingSetting; }
            set
            {
                // The app-starting flag affects only the main window cursor and gives way to Wait;
                // CancelAllActionCommand also waits until it reads false again.
                m_cursorAppStartingSetting = value;
                this.setMouseCursor();
            }
        }
        /// <summary>
        /// 起動カーソル設定中
        /// </summary>
        private volatile bool m_cursorAppStartingSetting = false;

        /// <summary>
        /// 実行中のコマンドがあるかを取得する
        /// </summary>
        public bool IsExecutingCommand
        {
            get
            {
                // Counts only commands added by PushActionCommand; commands run through
                // ExecuteActionCommand or held in the non-managed list are not counted.
                lock (m_lockObject)
                {
                    return m_executingCommandList.Count > 0;
                }
            }
        }

        /// <summary>
        /// 排他管理用オブジェクト
        /// </summary>
        private object m_lockObject = new object();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtActionCommandInvoker()
        {

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel"></param>
        public CDtActionCommandInvoker(CDtLogicViewModel i_logicViewModel)
            : this()
        {
            // With a view model, the computed cursor is applied to the browser agents and preview
            // managers. Built with the parameterless constructor, the view model stays null, and
            // setMouseCursor computes a value without applying it anywhere.
            m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// ActionCommandを積み重ねて逐次実行する。
        /// </summary>
        /// <param name="i_command"></param>
        /// <returns>　実行せずにキャンセルした場合 false / それ以外は true</returns>
        public bool PushActionCommand(IDtActionCommandInvokable i_command)
        {
            // The whole push runs under the lock, including any waiting and the synchronous
            // Execute call, so other threads calling into this class block until it returns.
            lock (m_lockObject)
            {
                try
                {
                    // Logging happens before the null check; createActionCommandString prints
                    // "null" for a null command, so this line copes with one.
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "{0}     ExecutingCommandList = {1}", this.createActionCommandString(i_command), this.createExecutingCommandListString());

                    // A closing window accepts no new commands; CancelAllActionCommand is what
                    // sets this flag.
                    if (this.m_isWindowClosing)
                    {
                        return false;
                    }

                    //コマンドがnullの場合抜ける
                    if (i_command == null)
                    {
                        return false;
                    }

                    // Any list-get command clears the icon manager's non-cached entries before
                    // anything else, even if the push is later refused by the Single rule or the
                    // second closing check.
                    if ((i_command as IDtListGetActionCommand) != null)
                    {
                        // 画像のキャッシュをクリア
                        CDtIconManager.Instance.ClearNotCacheDictionary();
                    }


                    /*** 実行中コマンドがある場合の処理 ***/
                    if (m_executingCommandList.Count > 0)
                    {
                        // A High priority push cancels nothing; it polls every 50 ms until every
                        // running command has left the list or the window starts closing.
                        if (i_command.ActionCommandPriority == DtActionCommandPriorityType.High)
                        {
                            // 高優先度のコマンドは実行中のコマンドの終了を待機し実行する
                            while ((m_executingCommandList.Count > 0) && (this.m_isWindowClosing == false))
                            {
                                // DoEvents keeps pumping messages during the wait, so work queued
                                // to this thread, such as a call to DeleteActionCommand, can run
                                // and shrink the list this loop checks.
                                CDtBrowserUtility.DoEvents();
                                System.Threading.Thread.Sleep(50);
                            }
                        }
                        else
                        {
                            //キャンセル対象のコマンドをキャンセル
                            this.CancelExecutingActionCommand(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, this, i_command.ActionCommandRunFrom);

                            //キャンセルが終ったら待つ
                            while ((m_executingCommandList.Count > 0)
                                && (this.m_isWindowClosing == false)
                                && (this.containsActionCommandOfTypes(CDtActionCommandInvokerUtility.ListGetActionCommandTypes, i_command.ActionCommandRunFrom)))
                            {
                                // Other priorities first cancel running list-get commands from the
                                // same window, then wait here until none remains; running commands
                                // of other kinds do not hold up the push. i_command is passed as
                                // the one to spare, though it is not in the list yet. Example: a
                                // non-High push from the main window while a main-window list-get
                                // runs cancels that list-get and polls every 50 ms until it leaves
                                // the list.
                                CDtBrowserUtility.DoEvents();

                                System.Threading.Thread.Sleep(50);
                            }

                            // 単一コマンドの場合、実行による影響の可能性が高いため、同じタイプのコマンド実行を許可しない
                            if ( i_command.ActionCommandMulti == DtActionCommandMultiType.Single )
                            {
                                // The Single rule is checked after the wait, against whatever is
                                // still listed. A Single command is refused, with a log entry, if
                                // a Single command of exactly the same runtime type is still
                                // executing; subclasses and non-Single commands do not count.
                                foreach( var exeCommand in m_executingCommandList )
                                {
                                    if ( exeCommand.ActionCommandMulti == DtActionCommandMultiType.Single )
                                    {
                                        // Single コマンドはそのまま無視する
                                        if (i_command.GetType() == exeCommand.GetType())
                                        {
                                            CDtDefines.Logger.LogComment(15u, "DtActionCommandMultiType.Single Cancel {0}", i_command.ToString());
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Checked again because the flag can change while the loops above pump
                    // messages or sleep.
                    if (this.m_isWindowClosing == true)
                    {
                        return false;
                    }

                    //積重ねリストに追加
                    m_executingCommandList.Add(i_command);

                    // The command is listed before Execute, so the cursor computed here already
                    // includes its ExecutingMouseCursor. Only the cursor of the window the command
                    // runs from is refreshed.
                    if (i_command.ActionCommandRunFrom == DtActionCommandRunFromType.FromSearchWindow)
                    {
                        setMouseCursorOnSearchWindow();
                    }
                    else
                    {
                        setMouseCursor();
                    }

                    //コマンドを実行する
                    i_command.Execute();

                    // True means Execute was called and returned; the command stays listed until
                    // DeleteActionCommand removes it. An exception from Execute propagates after
                    // the end log and leaves the command in the list.
                    return true;
                }
                finally
                {
                    // The end log runs on every exit path, including the early false returns and
                    // exceptions.
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "{0}     ExecutingCommandList = {1}", this.createActionCommandString(i_command), this.createExecutingCommandListString());
                }
            }
        }

        /// <summary>
        /// ActionCommandを即時実行する。
        /// </summary>
        /// <param name="i_command"></param>
        /// <returns>　実行せずにキャンセルした場合 false / それ以外は true</returns>
        public bool ExecuteActionCommand(IDtActionCommandInvokable i_command)
        {
            // Runs the command at once under the lock without listing it. It is therefore not
            // waited for, not counted by IsExecutingCommand, not used in cursor computation and
            // not reached by the cancel methods. Only the closing flag and a null command stop it.
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "{0}     ExecutingCommandList = {1}", this.createActionCommandString(i_command), this.createExecutingCommandListString());

                    if (this.m_isWindowClosing == true)
                    {
                        return false;
                    }

                    //コマンドがnullの場合抜ける
                    if (i_command == null)
                    {
                        return false;
                    }

                    //コマンドを実行する
                    i_command.Execute();

                    return true;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "{0}     ExecutingCommandList = {1}", this.createActionCommandString(i_command), this.createExecutingCommandListString());
                }
            }
        }

        /// <summary>
        /// ActionCommandリストから実行済みのActionCommandを削除する。
        /// </summary>
        /// <param name="i_command"></param>
        public void DeleteActionCommand(IDtActionCommandInvokable i_command)
        {
            // Remove does nothing for a command that is null or not listed, but the cursor is
            // still recomputed afterwards.
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "{0}     ExecutingCommandList = {1}", this.createActionCommandString(i_command), this.createExecutingCommandListString());

                    //実行中コマンドリストから削除
                    m_executingCommandList.Remove(i_command);

                    //カーソル設定
                    if ((i_command != null) && (i_command.ActionCommandRunFrom == DtActionCommandRunFromType.FromSearchWindow))
                    {
                        setMouseCursorOnSearchWindow();
                    }
                    else
                    {
                        // Null commands and all commands not run from the search window refresh
                        // the main window cursor.
                        setMouseCursor();
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "{0}     ExecutingCommandList = {1}", this.createActionCommandString(i_command), this.createExecutingCommandListString());
                }
            }
        }

        /// <summary>
        /// 指定したActionCommand以外で、指定したタイプのActionCommandをキャンセルする(IDtActionCommandInvokableのみ)。
        /// </summary>
        /// <param name="i_actionCommandTypes">キャンセル対象のタイプ</param>
        /// <param name="i_nonTargetActionCommand">キャンセル対象外のActionCommand</param>
        public void CancelExecutingActionCommand(Collection<Type> i_actionCommandTypes, object i_nonTargetActionCommand)
        {
            // Defaults to commands run from the main window.
            this.CancelExecutingActionCommand(i_actionCommandTypes, i_nonTargetActionCommand, DtActionCommandRunFromType.FromMainWindow);
        }

        /// <summary>
        /// 指定したActionCommand以外で、指定したタイプのActionCommandをキャンセルする(IDtActionCommandInvokableのみ)。
        /// </summary>
        /// <param name="i_actionCommandTypes">キャンセル対象のタイプ</param>
        /// <param name="i_nonTargetActionCommand">キャンセル対象外のActionCommand</param>
        /// <param name="i_runFrom">実行元ウインドウ</param>
        public void CancelExecutingActionCommand(Collection<Type> i_actionCommandTypes, object i_nonTargetActionCommand, DtActionCommandRunFromType i_runFrom)
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    //キャンセル対象のタイプが無い
                    if (i_actionCommandTypes == null)
                    {
                        // A null type list cancels nothing.
                        return;
                    }

                    // Cancel is called on matching commands, but they are not removed here; they
                    // stay listed until DeleteActionCommand runs.
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        //対象外のActionCommandの場合はキャンセルしない
                        if ((object)command == i_nonTargetActionCommand)
                        {
                            // Compared by reference, so only that exact instance is spared.
                            continue;
                        }

                        //実行対象ActionCommandが表示ウィンドウから実行されていない場合はキャンセルしない
                        if (command.ActionCommandRunFrom != i_runFrom)
                        {
                            continue;
                        }

                        // A command matches if it is assignable to any listed type, including
                        // implementations and subclasses. The first match cancels it and stops
                        // checking the remaining types.
                        foreach (Type type in i_actionCommandTypes)
                        {
                            //キャンセル対象のタイプに一致する場合はActionCommandをキャンセルする
                            if (type.IsAssignableFrom(command.GetType()))
                            {
                                //キャンセルする
                                command.Cancel();

                                break;
                            }

                            //パスデコードのキャンセルのみ判定するため以下のようにしています。
                            if (typeof(IDtListGetActionCommand).Equals(type))
                            {
                                //ファイルオープンの場合のみ
                                IDtFileOpenActionCommand openCommand = command as IDtFileOpenActionCommand;

                                // This branch is only reached for a type that did not match the
                                // command. So when the list holds the list-get interface, a
                                // file-open command that is not itself a list-get has only its
                                // address expansion cancelled. Example: with
                                // ListGetActionCommandTypes, such a file-open command is not
                                // cancelled, but CancelAddressExpand is called on it.
                                if (openCommand != null)
                                {
                                    //ファイルオープンのパスデコードのキャンセルを行う
                                    openCommand.CancelAddressExpand();
                                }
                            }
                        }
                    }

                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// Defaults to commands run from the main window.
        /// </summary>
        public void CancelExecutingListGetActionCommand(IDtViewItemInfo i_cancelTargetViewItemInfo)
        {
            CancelExecutingListGetActionCommand(i_cancelTargetViewItemInfo, DtActionCommandRunFromType.FromMainWindow);
        }

        /// <summary>
        /// 指定したビューアイテムを取得対象とするListGetActionCommandをキャンセルし、ファイルオープンのアドレス展開をキャンセルする
        /// </summary>
        /// <param name="i_cancelTargetViewItemInfo">キャンセル対象のビューアイテム情報</param>
        /// <param name="i_runFrom">実行元ウインドウ</param>
        public void CancelExecutingListGetActionCommand(IDtViewItemInfo i_cancelTargetViewItemInfo, DtActionCommandRunFromType i_runFrom)
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // Only commands from the given window are touched. File-open commands are
                    // checked first and always have their address expansion cancelled, whatever
                    // their target. Any other list-get command is cancelled only when
                    // EqualListGetTarget reports that it targets the given item. A command
                    // implementing both interfaces is handled as a file open.
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        IDtFileOpenActionCommand fileOpenCommand = command as IDtFileOpenActionCommand;

                        if ((fileOpenCommand != null) && (command.ActionCommandRunFrom == i_runFrom))
                        {
                            //ファイルオープンの場合
                            //アドレス展開をキャンセルする
                            fileOpenCommand.CancelAddressExpand();
                        }
                        else
                        {
                            IDtListGetActionCommand listGetCommand = command as IDtListGetActionCommand;
                            if ((listGetCommand != null) && (command.ActionCommandRunFrom == i_runFrom))
                            {
                                //パスが取得対象と同じか(同じ場合は仮想の場合はlistgetのキャンセルを行う)
                                //(他のソフトでファイルを開いたときにキャンセルして積み上げているコマンドの古いパスでリストを取るのを防ぐ)
                                //または、List内にあるかどうか
                                if (listGetCommand.EqualListGetTarget(i_cancelTargetViewItemInfo))
                                {
                                    //キャンセル対象のActionCommandならキャンセルする
                                    command.Cancel();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 検索以外のListGetActionCommandをキャンセルする(IDtActionCommandInvokableのみ)。
        /// </summary>
        public void CancelExecutingSearchOtherListGetActionCommand()
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // Unlike the previous method, this has no window filter and no target. Every
                    // listed file-open command has its address expansion cancelled, and every
                    // list-get command that is not also a search command is cancelled.
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        IDtFileOpenActionCommand fileOpenCommand = command as IDtFileOpenActionCommand;

                        if (fileOpenCommand != null)
                        {
                            //ファイルオープンの場合
                            //アドレス展開をキャンセルする
                            fileOpenCommand.CancelAddressExpand();
                        }
                        else
                        {
                            if ((command as IDtListGetActionCommand) != null)
                            {
                                if ((command as IDtSearchActionCommand) == null)
                                {
                                    //検索以外のActionCommandならキャンセルする
                                    command.Cancel();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 実行中のコマンドをキャンセルする。
        /// </summary>
        public void CancelAllActionCommand()
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "ExecutingCommandList = {0}", this.createExecutingCommandListString());

                    // Setting the closing flag first makes later pushes return false and shows
                    // Wait on the main window. The search window cursor ignores this flag and
                    // reflects only the wait flag and its own commands.
                    m_isWindowClosing = true;
                    this.setMouseCursor();
                    this.setMouseCursorOnSearchWindow();

                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        if (command != null)
                        {
                            command.Cancel();
                        }
                    }

                    // Commands in the non-managed list are cancelled here as well, and the wait
                    // below also covers them.
                    foreach (IDtActionCommandInvokable command in m_executingNonManageCommandList)
                    {
                        if (command != null)
                        {
                            command.Cancel();
                        }
                    }

                    //キャンセルが終ったら待つ
                    int cnt = 0;

                    // Waits for both lists to empty, pumping messages so cancelled commands can
                    // finish. Example: the check passes for cnt 0 to 10, with a 100 ms sleep after
                    // each, and the 12th check sees cnt 11 and breaks. That is about 1.1 s plus
                    // DoEvents time.
                    while ((m_executingCommandList.Count != 0) || (m_executingNonManageCommandList.Count != 0))
                    {
                        // On timeout the closing flag is cleared again, so the invoker accepts new
                        // pushes. When both lists empty in time, the flag stays true.
                        if (10 < cnt)
                        {
                            //強制ブレーク
                            m_isWindowClosing = false;
                            break;
                        }

                        CDtBrowserUtility.DoEvents();
                        System.Threading.Thread.Sleep(100);

                        cnt++;
                    }

                    // Then polls every 10 ms, with no count limit, until the app-starting flag
                    // reads false.
                    while (this.m_cursorAppStartingSetting == true)
                    {
                        CDtBrowserUtility.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 実行中の検索コマンドにリストクリアを要求してキャンセルする。
        /// </summary>
        public void CancelSearchAndRequestClearFileList()
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                    
                    // Only the first listed search command gets the clear request and is
                    // cancelled. The method returns right after it, so later search commands are
                    // untouched.
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        IDtSearchActionCommand searchCommand = command as IDtSearchActionCommand;
                        if (searchCommand != null)
                        {
                            IDtActionCommandInvokable executeCommand = command as IDtActionCommandInvokable;
                            // The clear flag is already set when Cancel is called on the same
                            // command.
                            if (executeCommand != null)
                            {
                                //リストクリア要求を行う
                                searchCommand.RequestClearFileList = true;

                                //キャンセルする
                                executeCommand.Cancel();
                                return;
                            }
                        }
                    }
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }
        /// <summary>
        /// ListGetActionCommandのリストを取得する
        /// </summary>
        /// <returns></returns>
        public IList<IDtListGetActionCommand> GetExecutingListGetActionCommand()
        {
            // Returns a new list built under the lock, so callers can iterate it without holding
            // the lock; the command objects themselves are shared. The list is empty when no
            // list-get command is listed.
            IList<IDtListGetActionCommand> result = new List<IDtListGetActionCommand>();

            lock (m_lockObject)
            {
                foreach (IDtActionCommandInvokable command in m_executingCommandList)
                {
                    IDtListGetActionCommand listGetActionCommand = command as IDtListGetActionCommand;

                    if (listGetActionCommand != null)
                    {
                        result.Add(listGetActionCommand);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// マウスカーソルを取得する。
        /// </summary>
        /// <returns></returns>
        public Cursor GetMouseCursor()
        {
            lock (m_lockObject)
            {
                // Reads the main browser agent's current cursor when a view model exists,
                // otherwise the default cursor; nothing is recomputed from the list.
                Cursor mouseCursor = m_defaultCursor;
                if (m_logicViewModel != null)
                {
                    mouseCursor = m_logicViewModel.Agent.Browser.Cursor;
                }
                return mouseCursor;
            }
        }

        /// <summary>
        /// 実行中コマンドリストをログに出力する。
        /// </summary>
        public void WriteLogExecutingCommandList()
        {
            lock (m_lockObject)
            {
                // Each listed command is written at error level with its source window; an empty
                // list writes nothing.
                if (m_executingCommandList.Count > 0)
                {
                    foreach (IDtActionCommandInvokable command in this.m_executingCommandList)
                    {
                        CDtDefines.Logger.LogError("ExecutingCommand:{0} RunFrom:{1}", command.ToString(), command.ActionCommandRunFrom);
                    }
                }
            }
        }

        /// <summary>
        /// 指定したタイプのActionCommandが実行中かを調べる
        /// </summary>
        /// <param name="i_targetActionCommandType">ActionCommandのタイプ</param>
        /// <returns>ActionCommandが存在しているときはTRUE、 そうでないならFALSE</returns>
        public bool ContainsActionCommand(Type i_targetActionCommandType)
        {
            // Defaults to commands run from the main window.
            return this.ContainsActionCommand(i_targetActionCommandType, DtActionCommandRunFromType.FromMainWindow);
        }

        /// <summary>
        /// 指定したタイプのActionCommandが実行中かを調べる
        /// </summary>
        /// <param name="i_targetActionCommandType">ActionCommandのタイプ</param>
        /// <param name="i_runFrom">Preview上で動くActionCommandか<br></br>
        ///                   IWDT本体ウインドウで動くActionCommandか</param>
        /// <returns>ActionCommandが存在しているときはTRUE、 <br></br>
        /// そうでないならFALSE</returns>
        public bool ContainsActionCommand(Type i_targetActionCommandType, DtActionCommandRunFromType i_runFrom)
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        if (command.ActionCommandRunFrom == i_runFrom)
                        {
                            // Matches the exact runtime type only, unlike the cancel and wait
                            // checks, which use IsAssignableFrom; a subclass of the given type is
                            // not found.
                            if (command.GetType().Equals(i_targetActionCommandType))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// ファイルオープンコマンドが実行中かどうかを調べる
        /// </summary>
        /// <param name="i_viewItemInfo">ビューアイテム情報</param>
        /// <returns>true:実行中 / false:実行中でない</returns>
        public bool ContainsFileOpenActionCommand(IDtViewItemInfo i_viewItemInfo)
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // A null item gives false.
                    if (i_viewItemInfo == null)
                    {
                        return false;
                    }

                    // There is no window filter here: a file-open command from either window
                    // counts if its EqualFileOpenTarget accepts the item's Address.
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        IDtFileOpenActionCommand fileOpenCommand = command as IDtFileOpenActionCommand;

                        if (fileOpenCommand != null)
                        {
                            if (fileOpenCommand.EqualFileOpenTarget(i_viewItemInfo.Address))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 指定したタイプのActionCommandが複数実行中かを調べる
        /// </summary>
        /// <param name="i_targetActionCommandType">ActionCommandのタイプ</param>
        /// <returns>ActionCommandが存在しているときはTRUE、 そうでないならFALSE</returns>
        public bool ContainsMultiActionCommand(Type i_targetActionCommandType)
        {
            // Defaults to commands run from the main window.
            return this.ContainsMultiActionCommand(i_targetActionCommandType, DtActionCommandRunFromType.FromMainWindow);
        }

        /// <summary>
        /// 指定したタイプのActionCommandが複数実行中かを調べる
        /// </summary>
        /// <param name="i_targetActionCommandType">ActionCommandのタイプ</param>
        /// <param name="i_runFrom">表示ウィンドウ実行かどうか(非表示ファイルプレビュー用)</param>
        /// <returns>ActionCommandが存在しているときはTRUE、 そうでないならFALSE</returns>
        public bool ContainsMultiActionCommand(Type i_targetActionCommandType, DtActionCommandRunFromType i_runFrom)
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    int count = 0;
                    //実行中ActionCommandListを確認
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        //表示ウィンドウから実行か
                        if (command.ActionCommandRunFrom == i_runFrom)
                        {
                            //ActionCommandのタイプを確認
                            if (command.GetType().Equals(i_targetActionCommandType))
                            {
                                count++;

                                // Returns as soon as a second match is seen. Example: two listed
                                // main-window commands of the type give count 2 and true; one
                                // gives false.
                                if (1 < count)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 指定したActionCommandが実行中又は積重ね中かを調べる
        /// </summary>
        /// <param name="i_nonTargetActionCommand">
        /// 調べるActionCommand </param>
        /// <returns>
        /// ActionCommandが存在しているときはtrue、
        /// そうでないならfalse</returns>
        public bool IsContainActionCommand(object i_nonTargetActionCommand)
        {
            // Defaults to commands run from the main window.
            return this.IsContainActionCommand(i_nonTargetActionCommand, DtActionCommandRunFromType.FromMainWindow);
        }

        /// <summary>
        /// 指定したActionCommandが実行中又は積重ね中かを調べる
        /// </summary>
        /// <param name="i_nonTargetActionCommand">
        /// 調べるActionCommand </param>
        /// <param name="i_runFrom">
        /// Preview上で動くActionCommand
        /// またはIWDT本体ウインドウで動くActionCommand</param>
        /// <returns>
        /// ActionCommandが存在しているときはtrue、
        /// そうでないならfalse</returns>
        public bool IsContainActionCommand(object i_nonTargetActionCommand, DtActionCommandRunFromType i_runFrom)
        {
            lock (m_lockObject)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                    // Looks for that very instance by reference, and only among commands run from
                    // the given window.
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        //表示ウィンドウから実行か
                        if (command.ActionCommandRunFrom == i_runFrom)
                        {
                            //指定したActionCommandがあればtrueを返す
                            if (command == i_nonTargetActionCommand)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
                }
            }
        }

        /// <summary>
        /// 指定したタイプのいずれかに該当するActionCommandが指定ウインドウから実行中かを調べる
        /// </summary>
        private bool containsActionCommandOfTypes(Collection<Type> i_types, DtActionCommandRunFromType i_runFrom)
        {
            lock (m_lockObject)
            {
                // Used only by PushActionCommand's wait loop; a null type list reports false,
                // which ends that wait at once.
                if (i_types == null)
                {
                    return false;
                }
                foreach (IDtActionCommandInvokable command in m_executingCommandList)
                {
                    if (command.ActionCommandRunFrom != i_runFrom)
                    {
                        continue;
                    }
                    // A command whose worker has ended is not waited for: it may be the caller,
                    // pushing from its own completion handler before it leaves the list.
                    CDtCabinetActionCommandBase cabinetCommand = command as CDtCabinetActionCommandBase;
                    if ((cabinetCommand != null) && !cabinetCommand.Worker.IsBusy)
                    {
                        continue;
                    }
                    foreach (Type type in i_types)
                    {
                        // Matching uses IsAssignableFrom, as in CancelExecutingActionCommand, so
                        // implementations of a listed interface match.
                        if (type.IsAssignableFrom(command.GetType()))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// ActionCommandの文字列を作成する。
        /// </summary>
        /// <returns></returns>
        private string createActionCommandString(IDtActionCommandInvokable i_command)
        {
            lock (m_lockObject)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // A null command prints as "null", so the start and end logs of every method can
                // take a null argument.
                if (i_command == null)
                {
                    sb.Append("null");
                }
                else
                {
                    sb.Append(i_command.ToString());
                }
                return sb.ToString();

            }
        }
        /// <summary>
        /// 実行中ActionCommandの文字列を作成する
        /// </summary>
        /// <returns></returns>
        private string createExecutingCommandListString()
        {
            lock (m_lockObject)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                if (m_executingCommandList.Count > 0)
                {
                    // Entries are joined with no separator. Example: two commands A and B give
                    // "[0] A[1] B"; an empty list gives "nothing".
                    for (int i = 0; i < m_executingCommandList.Count; i++)
                    {
                        sb.Append("[" + i + "] " + m_executingCommandList[i].ToString());
                    }
                }
                else
                {
                    sb.Append("nothing");
                }
                return sb.ToString();

            }
        }
        /// <summary>
        /// マウスカーソルを設定する。
        /// (実行しているActionCommand(IDtActionCommandInvokable)の中でActionCommandRunFrom == FromMainWindowのみ)
        /// </summary>
        internal void setMouseCursor()
        {
            lock (m_lockObject)
            {
                // Order of precedence: start from the default cursor, and the app-starting flag
                // gives AppStarting. The closing or wait flag overrides everything with Wait and
                // skips the command scan. Otherwise main-window commands can only raise the
                // cursor: any Wait wins at once, and AppStarting replaces the current value.
                // Example: with the app-starting flag set, one main-window command reporting Wait
                // gives Wait, while a command reporting Arrow changes nothing.
                Cursor mouseCursor = m_defaultCursor;
                if (m_cursorAppStartingSetting == true)
                {
                    mouseCursor = Cursors.AppStarting;
                }

                if ((m_isWindowClosing == true) || (m_cursorWaitSetting == true))
                {
                    mouseCursor = Cursors.Wait;
                }
                else
                {
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        if (command.ActionCommandRunFrom == DtActionCommandRunFromType.FromMainWindow)
                        {
                            // Each listed main-window command must return a non-null
                            // ExecutingMouseCursor, since Equals is called on it.
                            if (command.ExecutingMouseCursor.Equals(Cursors.Wait))
                            {
                                mouseCursor = Cursors.Wait;
                                break;
                            }
                            else if (command.ExecutingMouseCursor.Equals(Cursors.AppStarting))
                            {
                                mouseCursor = Cursors.AppStarting;
                            }
                        }
                    }
                }

                // The result is applied only when a view model exists. It goes to the main browser
                // agent, to the editor preview processes if a manager is set, and to the web
                // browser preview manager only when IsInstance reports one.
                if (m_logicViewModel != null)
                {
                    m_logicViewModel.Agent.Browser.Cursor = mouseCursor;
                    if (EditorProcessManager != null)
                    {
                        EditorProcessManager.SetMouseCursor(mouseCursor, DtPreviewWindow.MainWindow);
                    }
                    if (CDtWebBrowserProcessPreviewManager.IsInstance)
                    {
                        CDtWebBrowserProcessPreviewManager.Instance.SetMouseCursor(mouseCursor, DtPreviewWindow.MainWindow);
                    }
                }
            }
        }

        /// <summary>
        /// 実行したActionCommandが検索のときに検索ウインドウにマウスカーソルを設定する。
        /// (実行しているActionCommand(IDtActionCommandInvokable)の中でActionCommandRunFrom == FromSearchWindowのみ)
        /// </summary>
        internal void setMouseCursorOnSearchWindow()
        {
            lock (m_lockObject)
            {
                Cursor mouseCursor = m_defaultCursor;
                // Same scheme for the search window, but only the wait flag is considered. The
                // closing and app-starting flags do not affect it, and only commands run from the
                // search window are scanned.
                if (m_cursorWaitSetting == true)
                {
                    mouseCursor = Cursors.Wait;
                }
                else
                {
                    foreach (IDtActionCommandInvokable command in m_executingCommandList)
                    {
                        if (command.ActionCommandRunFrom == DtActionCommandRunFromType.FromSearchWindow)
                        {
                            if (command.ExecutingMouseCursor.Equals(Cursors.Wait))
                            {
                                mouseCursor = Cursors.Wait;
                                break;
                            }
                            else if (command.ExecutingMouseCursor.Equals(Cursors.AppStarting))
                            {
                                mouseCursor = Cursors.AppStarting;
                            }
                        }
                    }
                }
                // Applied only when the view model has a search agent; otherwise the computed
                // cursor is discarded.
                if ((m_logicViewModel != null) && m_logicViewModel.Agents.ContainsKey(DtBrowserType.Search))
                {
                    m_logicViewModel.Agents[DtBrowserType.Search].Browser.Cursor = mouseCursor;
                    if (EditorProcessManager != null)
                    {
                        EditorProcessManager.SetMouseCursor(mouseCursor, DtPreviewWindow.SearchWindow);
                    }
                    if (CDtWebBrowserProcessPreviewManager.IsInstance)
                    {
                        CDtWebBrowserProcessPreviewManager.Instance.SetMouseCursor(mouseCursor, DtPreviewWindow.SearchWindow);
                    }
                }
            }
        }

        /// <summary>
        /// Preview用エディタのプロセス管理
        /// </summary>
        public CDtEditorProcessManager EditorProcessManager { get; set; }
    }
}
