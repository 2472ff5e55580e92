/*
 * Starts, watches and stops one child process, and tells subscribers about each stage through four
 * events. prepareProcess raises PreparingDialogProcess to get the ProcessStartInfo, starts the
 * process and raises StartedDialogProcess. EndDialogProcess raises TerminatingDialogProcess, waits
 * and if needed kills, raises ExitedDialogProcess, and can restart. When the process exits by
 * itself, dialogProcessExited restarts it unless the exit code marks a failure. m_dialogProcess,
 * State and the flags are shared by these paths and guarded by m_lockInstance. Dispose is deferred
 * while a start is running and is reported through IsSkippedDispose.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// プロセス開始直後に実行されるイベントパラメータを定義するクラスです.
    /// </summary>
    internal class CDtDialogProcessEventArgs : EventArgs
    {
        /// <summary>
        /// 起動するプロセスに必要な情報を取得、設定します.
        /// </summary>
        internal ProcessStartInfo StartInfo { get; set; }

        /// <summary>
        /// プロセスの終了コードを取得、設定します.
        /// </summary>
        internal int ExitCode { get; set; }

        /// <summary>
        /// CDtDialogProcessEventArgs型 の新しいインスタンスを初期化し、プロパティのデフォルト値を設定します.
        /// </summary>
        internal CDtDialogProcessEventArgs()
        {
            StartInfo = null;
            ExitCode = 0;
        }

        /// <summary>
        /// このインスタンスの文字列表現を取得します.
        /// </summary>
        /// <returns>文字列に変換されたこのインスタンスの現在の値</returns>
        public override String ToString()
        {
            // The invariant culture keeps the text of ExitCode the same whatever the current
            // locale is.
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "StartInfo: {0}", StartInfo)
                .AppendFormat(CultureInfo.InvariantCulture, ", ExitCode: {0}", ExitCode)
                .ToString();
        }
    }

    /// <summary>
    /// プロセス制御を行うクラスです.
    /// </summary>
    internal sealed class CDtDialogProcessManager : IDisposable
    {
        /// <summary>
        /// プロセスの開始契機を外部に伝える際に発生するイベントです. プロセス情報を渡します.
        /// </summary>
        internal event EventHandler<CDtDialogProcessEventArgs> StartedDialogProcess;

        /// <summary>
        /// プロセスの終了契機を外部に伝える際に発生するイベントです. プロセス情報を渡します.
        /// </summary>
        internal event EventHandler<CDtDialogProcessEventArgs> ExitedDialogProcess;

        /// <summary>
        /// プロセスの開始のための準備を外部に伝える際に発生するイベントです. プロセス情報を要求し受け取ります.
        /// </summary>
        internal event EventHandler<CDtDialogProcessEventArgs> PreparingDialogProcess;

        /// <summary>
        /// プロセスの終了直前を外部に伝える際に発生するイベントです. プロセス情報を渡します.
        /// </summary>
        internal event EventHandler<CDtDialogProcessEventArgs> TerminatingDialogProcess;

        /// <summary>
        /// 開始したプロセスが存在するかどうかを取得します.
        /// </summary>
        internal bool IsExists
        {
            get
            {
                bool ret = false;
                // True only for a Process object that is assigned and not yet exited. HasExited
                // throws InvalidOperationException when no process is associated with the object,
                // for example when Start threw after the field was assigned; the dialog class
                // catches that case.
                if (m_dialogProcess != null)
                {
                    if (!m_dialogProcess.HasExited)
                    {
                        ret = true;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// 開始したプロセスのプロセスIDを取得します.
        /// </summary>
        internal int ProcID
        {
            get
            {
                int ret = 0;
                // Returns 0 when there is no live process; findProcWindow in the dialog class
                // treats 0 as nothing to search for.
                if (m_dialogProcess != null)
                {
                    if (!m_dialogProcess.HasExited)
                    {
                        ret = m_dialogProcess.Id;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// プロセス(CDtDialogProcessManager)の状態を取得します.
        /// </summary>
        internal DtDialogProcessState State { get; private set; }

        /// <summary>
        /// プロセス(CDtDialogProcessManager)の中断要求を取得、設定
        /// </summary>
        internal bool IsAbortRequest { get; set; }

        /// <summary>
        /// Dispose処理がスキップされたかどうかを取得します.
        /// </summary>
        internal bool IsSkippedDispose { get; private set; }

        /// <summary>
        /// プロセスの開始中かどうかを取得します.
        /// </summary>
        internal bool IsDialogProcessStarting { get; private set; }

        /// <summary>
        /// 終了したプロセスを再度開始するかどうかを表すフラグです.
        /// </summary>
        private bool m_isAutoRestart;

        /// <summary>
        /// プロセスの起動に必要な情報が格納された構造体です.
        /// </summary>
        private ProcessStartInfo m_startInfo;

        /// <summary>
        /// CDtDialogProcessManager型 の新しいインスタンスを初期化し、終了したプロセスを自動的に再開始させます.
        /// </summary>
        internal CDtDialogProcessManager() : this(true)
        {
        }

        /// <summary>
        /// ログ出力に使用するクラス名.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDialogProcessManager";

        /// <summary>
        /// Disposeメソッドが呼び出されたかどうかを表すフラグです.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// 起動したダイアログ操作用のプロセスです.
        /// </summary>
        private Process m_dialogProcess = null;

        /// <summary>
        /// ロック処理用オブジェクト.
        /// </summary>
        private Object m_lockInstance = new Object();

        /// <summary>
        /// プロセスの終了を待つ時間.
        /// </summary>
        private const int WAIT_EXIT = 1000;

        /// <summary>
        /// 応答のないプロセスをKillするまでの時間.
        /// </summary>
        private const int WAIT_TO_KILL = 3000;

        /// <summary>
        /// CDtDialogProcessManager型 の新しいインスタンスを初期化します.
        /// </summary>
        /// <param name="i_isAutoRestart">終了したプロセスを再度開始するかどうかを表すフラグ.</param>
        internal CDtDialogProcessManager(bool i_isAutoRestart)
        {
            // State stays None until the first prepare raises PreparingDialogProcess.
            State = DtDialogProcessState.None;
            m_isAutoRestart = i_isAutoRestart;
        }

        /// <summary>
        /// 管理対象外リソースの解放処理、リリース時の開始・終了ログ、ファイナライザからのコールバックを行います.
        /// </summary>
        public void Dispose()
        {
            // While a start is in progress, disposal is only recorded. The task in
            // CDtPrinterPropertyDialog.StartProcess checks IsSkippedDispose after
            // StartDialogProcess returns and calls Dispose again, which then goes through.
            if (!IsDialogProcessStarting)
            {
                dispose(true);
                GC.SuppressFinalize(this);
            }
            else
            {
                IsSkippedDispose = true;
            }
        }

        /// <summary>
        /// 管理対象外リソースの解放処理を行います.
        /// </summary>
        /// <param name="i_dispose">明示的な解放要求の有無を表すフラグ.</param>
        private void dispose(bool i_dispose)
        {
            // Takes the same lock as start, end and the exit callback, so disposal cannot run in
            // the middle of one of them.
            lock (m_lockInstance)
            {
                if (!m_disposed)
                {
                    if (i_dispose)
                    {
                        // Only explicit disposal force-kills. m_disposed is set afterwards, so a
                        // later dialogProcessExited callback returns at once.
                        terminateProcess(true);
                        m_disposed = true;
                    }
                }
            }
        }

        /// <summary>
        /// このインスタンスの文字列表現を取得します.
        /// </summary>
        /// <returns>文字列に変換されたこのインスタンスの現在の値</returns>
        public override String ToString()
        {
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "IsExists: {0}", IsExists)
                .AppendFormat(CultureInfo.InvariantCulture, ", ProcID: {0}", ProcID)
                .AppendFormat(CultureInfo.InvariantCulture, ", State: {0}", State)
                .ToString();
        }

        /// <summary>
        /// プロセスの開始を行います.
        /// </summary>
        internal void StartDialogProcess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDialogProcessManager.StartDialogProcess");

                // Set before the lock is taken, so a Dispose call made while this thread is still
                // waiting for the lock is already deferred. onStartedDialogProcess clears the
                // flag.
                IsDialogProcessStarting = true;

                lock (m_lockInstance)
                {
                    // Monitor locks are reentrant, so the nested lock statements in
                    // prepareProcess, terminateProcess and the event helpers do not deadlock on
                    // the same thread.
                    prepareProcess();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDialogProcessManager.StartDialogProcess");
            }
        }

        /// <summary>
        /// プロセスの終了を行います.
        /// </summary>
        /// <param name="i_isRestart">プロセスを再開始するかどうかを表すフラグ.</param>
        internal void EndDialogProcess(bool i_isRestart)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDialogProcessManager.EndDialogProcess", "Argument1 = {0}", i_isRestart);

                lock (m_lockInstance)
                {
                    // Only a live process goes through terminate, wait and kill; otherwise the
                    // method goes straight to cleanup and the optional restart.
                    if ((m_dialogProcess != null) && !m_dialogProcess.HasExited)
                    {
                        // Detached first so that the deliberate shutdown does not reach
                        // dialogProcessExited, which could restart the process.
                        m_dialogProcess.Exited -= dialogProcessExited;
                        // Raised while the process is still running, so a subscriber can still
                        // talk to it before the wait.
                        onTerminatingDialogProcess();

                        // Trace: killWait starts at 3000. Each pass waits up to 1000 ms and
                        // subtracts 1000, giving 2000, 1000 and then 0, at which point the process
                        // is killed and the counter reset to 3000. The loop keeps waiting until
                        // WaitForExit returns true, so the process gets about three seconds before
                        // the first kill.
                        int killWait = WAIT_TO_KILL;
                        bool isStopped = false;
                        do
                        {
                            isStopped = m_dialogProcess.WaitForExit(WAIT_EXIT);

                            killWait -= WAIT_EXIT;
                            if (!(0 < killWait))
                            {
                                CDtDefines.Logger.LogWarning("プロセス({0})の終了待ち閾値を超えたのでKillします.", m_dialogProcess.Id);
                                m_dialogProcess.Kill();
                                killWait = WAIT_TO_KILL;
                            }
                        } while (!isStopped);

                        if (isStopped)
                        {
                            // Raised here because the Exited handler was detached above and will
                            // not report this exit.
                            onExitedDialogProcess();
                        }
                    }

                    // Releases the exited process and clears the field; with i_isRestart a fresh
                    // process is then prepared under the same lock.
                    terminateProcess(false);
                    if (i_isRestart)
                    {
                        prepareProcess();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDialogProcessManager.EndDialogProcess");
            }
        }

        /// <summary>
        /// プロセス開始の準備を行います.
        /// </summary>
        private void prepareProcess()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDialogProcessManager.prepareProcess");

                lock (m_lockInstance)
                {
                    // Releases a process that has already exited. A running one is kept, so no
                    // second process is started and only StartedDialogProcess is raised again.
                    terminateProcess(false);

                    if (m_dialogProcess == null)
                    {
                        // Subscribers supply m_startInfo here. With no subscriber the previous
                        // m_startInfo is reused, so null is reached only when none was ever
                        // supplied.
                        onPreparingDialogProcess();
                        if (m_startInfo == null)
                        {
                            State = DtDialogProcessState.None;
                            CDtDefines.Logger.LogError("プロセス開始情報が設定されていません.");
                            // State goes back to None and the exception propagates to whichever of
                            // StartDialogProcess, EndDialogProcess or dialogProcessExited called
                            // this.
                            throw new InvalidOperationException();
                        }

                        m_dialogProcess = new Process();
                        m_dialogProcess.StartInfo = m_startInfo;
                        // EnableRaisingEvents is needed for Exited to fire at all; the handler is
                        // attached before Start so an immediate exit still reaches
                        // dialogProcessExited.
                        m_dialogProcess.EnableRaisingEvents = true;
                        m_dialogProcess.Exited += dialogProcessExited;
                        m_dialogProcess.Start();
                    }

                    // Raised even when an existing running process was kept.
                    onStartedDialogProcess();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDialogProcessManager.prepareProcess");
            }
        }

        /// <summary>
        /// プロセスの終了処理を行います.
        /// </summary>
        /// <param name="i_isKillForce">Exitでプロセスが終了しない時は、強制終了するかどうかを表すフラグ.</param>
        private void terminateProcess(bool i_isKillForce)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDialogProcessManager.terminateProcess", "Argument1 = {0}", i_isKillForce);

                lock (m_lockInstance)
                {
                    if (m_dialogProcess != null)
                    {
                        m_dialogProcess.Exited -= dialogProcessExited;

                        if (!m_dialogProcess.HasExited)
                        {
                            // Without force, a running process is left alone and the field is
                            // kept. With force it is killed and waited on for up to 1000 ms.
                            if (i_isKillForce)
                            {
                                m_dialogProcess.Kill();
                                m_dialogProcess.WaitForExit(WAIT_EXIT);
                            }
                        }

                        // Checked again because the wait after Kill can time out; the Process
                        // object is released and the field cleared only once it has exited.
                        if (m_dialogProcess.HasExited)
                        {
                            m_dialogProcess.Dispose();
                            m_dialogProcess = null;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDialogProcessManager.terminateProcess");
            }
        }

        /// <summary>
        /// プロセス起動後に発生するイベントを処理し、StartedDialogProcessイベントを発生をさせます.
        /// </summary>
        private void onStartedDialogProcess()
        {
            // Clearing the flag ends the period during which Dispose is deferred.
            State = DtDialogProcessState.Started;
            IsDialogProcessStarting = false;

            if (StartedDialogProcess != null)
            {
                CDtDialogProcessEventArgs args = new CDtDialogProcessEventArgs()
                {
                    StartInfo = m_startInfo,
                };
                StartedDialogProcess(this, args);
            }

            // An abort request set while the start was under way, which the dialog class does when
            // IsExists threw, ends the new process at once without restart.
            if (IsAbortRequest)
            {
                EndDialogProcess(false);
            }
        }

        /// <summary>
        /// プロセス終了後に発生するイベントを処理し、ExitedDialogProcessイベントを発生をさせます.
        /// </summary>
        /// <returns>プロセスの終了結果で中断かどうかを返します.</returns>
        private bool onExitedDialogProcess()
        {
            bool isAbort = false;

            // Exit codes -1, -2 and -3 set Failed and return true, which stops auto-restart. Every
            // other code gives Exited; for example, code 1 returns false, so dialogProcessExited
            // restarts the process when auto-restart is on.
            switch (m_dialogProcess.ExitCode)
            {
                case -1:
                case -2:
                case -3:
                    State = DtDialogProcessState.Failed;
                    isAbort = true;
                    break;

                default:
                    State = DtDialogProcessState.Exited;
                    break;
            }

            if (ExitedDialogProcess != null)
            {
                CDtDialogProcessEventArgs args = new CDtDialogProcessEventArgs()
                {
                    StartInfo = m_startInfo,
                    ExitCode = m_dialogProcess.ExitCode,
                };
                ExitedDialogProcess(this, args);
            }

            return isAbort;
        }

        /// <summary>
        /// プロセス開始の準備が整った時に発生するイベントを処理し、PreparingDialogProcessイベントを発生をさせます.
        /// </summary>
        private void onPreparingDialogProcess()
        {
            // State leaves Started before the handlers run, which ends the wait loop in
            // CDtPrinterPropertyDialog.ShowDialog.
            State = DtDialogProcessState.Starting;

            if (PreparingDialogProcess != null)
            {
                CDtDialogProcessEventArgs args = new CDtDialogProcessEventArgs();
                PreparingDialogProcess(this, args);
                // Overwrites m_startInfo even with null when a handler leaves StartInfo unset,
                // which prepareProcess then rejects.
                m_startInfo = args.StartInfo;
            }
        }

        /// <summary>
        /// プロセス終了直前に発生するイベントを処理し、TerminatingDialogProcessイベントを発生をさせます.
        /// </summary>
        private void onTerminatingDialogProcess()
        {
            State = DtDialogProcessState.Terminating;

            if (TerminatingDialogProcess != null)
            {
                CDtDialogProcessEventArgs args = new CDtDialogProcessEventArgs()
                {
                    StartInfo = m_startInfo,
                };
                TerminatingDialogProcess(this, args);
            }
        }

        /// <summary>
        /// プロセスの終了時に発生するイベントです.
        /// </summary>
        /// <param name="i_sender">イベント発生元.</param>
        /// <param name="i_args">イベントパラメータ.</param>
        private void dialogProcessExited(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDialogProcessManager.dialogProcessExited",
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Process raises Exited on a thread-pool thread. The lock keeps this from
                // overlapping EndDialogProcess, prepareProcess or dispose.
                lock (m_lockInstance)
                {
                    // Ignores callbacks after disposal and callbacks from a Process object that
                    // has already been replaced, compared by reference with the current one.
                    if (m_disposed || !ReferenceEquals(i_sender, m_dialogProcess))
                    {
                        return;
                    }

                    // Restarts only after a non-failure exit with auto-restart enabled. The flag
                    // is raised again so a Dispose call during the restart is deferred;
                    // prepareProcess first releases the exited process.
                    if (!onExitedDialogProcess() && m_isAutoRestart)
                    {
                        IsDialogProcessStarting = true;
                        prepareProcess();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDialogProcessManager.dialogProcessExited");
            }
        }
    }
}
