/*
 * Links a process to a child process it launches, over a one-way anonymous pipe that carries
 * objects serialized with BinaryFormatter. On the sending side, CDtHelper creates one CDtRequester
 * and starts the child on a separate thread, passing the sender's process id and the pipe client
 * handle as the child's two command-line arguments. The requester then writes a CDtStart marker,
 * waits until it is read and starts a CDtPoolingQuePeek worker that sends queued packets in order.
 * When a send fails, the requester stops its worker and asks the helper for a new child; the
 * unsent packet stays at the queue head and goes out first on the new pipe. On the child side,
 * CreateReceiver opens the pipe from those arguments, and Start accepts the stream only if its
 * first object is a CDtStart. A background thread then hands each packet to the caller's action
 * until a CDtEnd arrives, the pipe fails or the sender exits.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Threading;

using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.DMS.Utility.DBManager.ProcessHelper
{
    using Exception = System.Exception;
    /// <summary>
    /// 受信側形骸化対策
    /// </summary>
    [Serializable]
    public class CDtStart : IDtData
    {
    }

    /// <summary>
    /// 送信側形骸化対策
    /// </summary>
    [Serializable]
    public class CDtEnd : IDtData
    {
    }

    /// <summary>
    /// Pipeを使ったプロセス間通信のヘルパクラス
    /// </summary>
    /// <typeparam name="T">送受信するパケットの基底クラス</typeparam>
    public class CDtHelper<T> where T : IDtData
    {
        #region Fields

        private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();
        /// <summary>
        /// Working directory given to the started child process.
        /// </summary>
        private static readonly string WRK_DIR = CIwAppEnvironment.GetInstallPath();

        private object m_lock = new object();
        /// <summary>
        /// Set while a starter thread runs. Together with m_isProcStart it keeps ProcessStartThread
        /// from launching a second child.
        /// </summary>
        private bool m_isProcStarting = false;

        /// <summary>
        /// True only after the child has started and the requester's handshake has succeeded.
        /// </summary>
        private bool m_isProcStart = false;
        private Thread m_procStarting;
        private Process m_proc;
        private string m_exePath;
        private EventHandler m_exitedHandler;
        private CDtRequester<T> m_req;
        private CDtReceiver<T> m_rec;

        private const int EXIT_CODE_SESSION_ENDING = -805306054;	// 0xD000013A
        private const int STATUS_CONTROL_C_EXIT = -1073741510;		// 0xC000013A STATUS_CONTROL_C_EXIT
        private const int DBG_TERMINATE_PROCESS = 1073807364;		// 0x40010004 DBG_TERMINATE_PROCESS
        private const string REQUESTER_THREAD_NAME = "Requester";
        /// <summary>
        /// 3 * 60 * 1000 = 180000 ms. The sending worker ends after this long without packets, and
        /// the next Request starts it again.
        /// </summary>
        private const int REQUESTER_TIMEOUT = 3 * 60 * 1000;
        private const string RECEIVER_THREAD_NAME = "Receiver";

        #endregion

        /// <summary>
        /// プロセスが存在しているか
        /// </summary>
        public bool ExistsProcess
        {
            get
            {
                return m_proc != null && !m_proc.HasExited;
            }
        }

        #region Methods

        /// <summary>
        /// 受信プロセスを起動する。
        /// Windows側でセッションエンドを受け取った時、強制的に終了して構わない場合のみ起動
        /// </summary>
        /// <param name="i_exePath">受信プロセスのパス名</param>
        /// <param name="i_exitedHandler">受信プロセスが終了したら呼ばれるハンドラ</param>
        [SecurityPermission(SecurityAction.Demand)]
        public void ProcessStart(string i_exePath, EventHandler i_exitedHandler)
        {
            CDtDmsDbmLogging.LogFunctionStart();
            try
            {
                // Must come first, because startProcess uses m_req to create the pipe.
                this.CreateRequester();
                m_exePath = i_exePath;
                m_exitedHandler = i_exitedHandler;
                // Returns without waiting; JoinProcessStarting waits for the launch and reports
                // whether it succeeded.
                this.ProcessStartThread();
            }
            finally
            {
                CDtDmsDbmLogging.LogFunctionEnd();
            }
        }

        internal void ProcessStartThread()
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, "isProcStart={0}, HasExited={1}, isProcStarting={2}",
                m_isProcStart, 
                m_proc == null ? "null" : m_proc.HasExited.ToString(CultureInfo.CurrentCulture),
                m_isProcStarting);
            try
            {
                // A start flag left over from a child that has since exited is cleared so that a
                // new child can be launched. A child that is still running keeps the flag, and no
                // launch happens.
                if (m_isProcStart)
                {
                    if (m_proc == null ||
                        m_proc.HasExited)
                    {
                        m_isProcStart = false;
                    }
                }

                if (!m_isProcStarting && !m_isProcStart)
                {
                    lock (m_lock)
                    {
                        // Checked again under the lock so that concurrent callers, such as the
                        // requester after a failed send, launch only one child.
                        if (!m_isProcStarting && !m_isProcStart)
                        {
                            m_isProcStarting = true;
                            m_procStarting =new Thread(new ThreadStart(() =>
                            {
                                try
                                {
                                    this.startProcess();
                                }
                                finally
                                {
                                    // Cleared even when startProcess throws an exception it does
                                    // not catch, so a later call can try again.
                                    m_isProcStarting = false;
                                }
                            }));
                            m_procStarting.Start();
                        }
                    }
                }

            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        private void startProcess()
        {
            s_log.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
            try
            {
                string myid = Process.GetCurrentProcess().Id.ToString(CultureInfo.CurrentCulture);
                s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "current process id:{0}", myid);

                // A new server pipe replaces any previous one, so a restarted child always gets a
                // fresh handle.
                string pipeHandle = m_req.CreatePipeHandle();
                // The child receives two arguments, this process's id and the client handle, which
                // CreateReceiver reads back as args[0] and args[1].
                ProcessStartInfo info = new ProcessStartInfo(m_exePath, myid + " " + pipeHandle);
                info.WorkingDirectory = WRK_DIR;
                // UseShellExecute must be false for the child to inherit the pipe handle.
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                m_proc = Process.Start(info);
                m_proc.EnableRaisingEvents = true;
                // The requester's Start closes the local copy of the client handle, sends CDtStart
                // and blocks until the child has read it.
                m_isProcStart = m_req.Start();
                if (m_isProcStart && !m_proc.HasExited)
                {
                    // The exit handler is attached only after a successful handshake with a live
                    // child, so a failed launch never triggers it.
                    m_proc.Exited += m_exitedHandler;
                }
            }
            catch (ArgumentException e)
            {
                // Launch errors are only logged. m_isProcStart then stays false, which is what
                // JoinProcessStarting reports.
                s_log.LogErrorException(e);
            }
            catch (NotSupportedException e)
            {
                s_log.LogErrorException(e);
            }
            catch (InvalidOperationException e)
            {
                s_log.LogErrorException(e);
            }
            catch (FileNotFoundException e)
            {
                s_log.LogErrorException(e);
            }
            catch (Win32Exception e)
            {
                s_log.LogErrorException(e);
            }
            finally
            {
                s_log.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "process started {0}, {1}", m_isProcStart, m_exePath);
            }
        }

        public bool JoinProcessStarting()
        {
            if (m_procStarting != null)
            {
                // Blocks until the most recent starter thread has ended.
                m_procStarting.Join();
            }
            return m_isProcStart;
        }

        /// <summary>
        /// 親プロセスがセッションエンドで終了したかどうか
        /// </summary>
        /// <returns>セッションエンドならtrue</returns>
        [SecurityPermission(SecurityAction.Demand)]
        public bool IsSessionEnding()
        {
            // m_proc is the child started by startProcess. A child that has not exited, or was
            // never started, gives false.
            if (m_proc != null &&
                m_proc.HasExited)
            {
                int exitcode = m_proc.ExitCode;
                s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "{0}.{1}  Process.ExitCode = 0x{2:X8} ",
                    GetType().Name, MethodBase.GetCurrentMethod().Name, exitcode);
                // Only these three exit codes count; any other code, including 0, returns false.
                if (exitcode == EXIT_CODE_SESSION_ENDING || exitcode == STATUS_CONTROL_C_EXIT || exitcode == DBG_TERMINATE_PROCESS)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the requester once per helper. The second null check under the lock keeps
        /// concurrent callers from creating two.
        /// </summary>
        public CDtRequester<T> CreateRequester()
        {
            if(m_req == null)
            {
                lock(m_lock)
                {
                    if(m_req == null)
                    {
                        CDtDmsDbmLogging.LogFunctionStart();
                        try
                        {
                            m_req = CDtRequester<T>.CreateRequester(this, REQUESTER_THREAD_NAME, REQUESTER_TIMEOUT);
                        }
                        finally
                        {
                            CDtDmsDbmLogging.LogFunctionEnd();
                        }
                    }
                }
            }
            return m_req;
        }

        /// <summary>
        /// 受信クラスを作る
        /// </summary>
        /// <param name="args">送信プロセスから渡される引数</param>
        /// <param name="processExitedHandler">送信プロセスが終了（例外時なども含む）したら呼ばれるハンドラ</param>
        /// <param name="action">受け取ったパケットに対して、行うアクション</param>
        /// <returns>作った受信用のクラス</returns>
        [SecurityPermission(SecurityAction.Demand)]
        public CDtReceiver<T> CreateReceiver(string[] args, EventHandler processExitedHandler, Action<T> action)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            CDtDmsDbmLogging logger = CDtDmsDbmLogging.GetInstance();
            try
            {
                CDtDmsDbmLogging.LogFunctionStart();

                // Expects at least the two arguments that startProcess passes: the sender's
                // process id and the pipe handle.
                if (args.Length < 2)
                {
                    throw new ArgumentException("invalid arguments");
                }
                // A non-numeric id makes int.Parse throw FormatException.
                int sendpid = int.Parse(args[0], CultureInfo.CurrentCulture);
                string handle = args[1];
                logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "arguments {0}, {1}", sendpid, handle);

                m_rec = CDtReceiver<T>.CreateReceiver(RECEIVER_THREAD_NAME, handle, action);
                // Throws ArgumentException when no process with that id is running, so a receiver
                // started after its sender has ended fails here.
                Process sendProc = Process.GetProcessById(sendpid);
                sendProc.EnableRaisingEvents = true;
                // When the sending process exits, the receiver is stopped and disposed first, and
                // then the optional handler runs.
                sendProc.Exited += m_rec.DisposeHandler;
                if (processExitedHandler != null)
                {
                    sendProc.Exited += processExitedHandler;
                }
            }
            finally
            {
                CDtDmsDbmLogging.LogFunctionEnd();
            }
            return m_rec;
        }

        #endregion
    }

    /// <summary>
    /// プロセス間通信で送られてきたものを受け取って、引数のActionを実行するクラス
    /// </summary>
    /// <typeparam name="T">送受信するパケットの基底クラス</typeparam>
    public class CDtReceiver<T> : IDisposable where T : IDtData
    {
        #region Fields

        private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();

        private string m_threadName;
        private Thread m_thread;
        private AnonymousPipeClientStream m_pipe;
        private BinaryFormatter m_formatter = new BinaryFormatter();
        private Action<T> m_action;
        /// <summary>
        /// Set by Dispose(bool); the read loop checks it only between packets.
        /// </summary>
        private bool m_isStop;
        /// <summary>
        /// Wraps the pipe for the read loop. The read thread creates it, so it stays null until
        /// that thread starts.
        /// </summary>
        private BufferedStream bufs = null;

        /// <summary>
        /// Guards Dispose and OnDispose against running twice. The read thread's own cleanup calls
        /// Dispose(true) directly and leaves this flag unchanged.
        /// </summary>
        private bool m_isDisposed;

        #endregion

        /// <summary>
        /// 作る
        /// </summary>
        /// <param name="name">スレッド名</param>
        /// <param name="handle">パイプクライアント用ハンドル</param>
        /// <param name="action">受け取ったパケットに対して、行うアクション</param>
        /// <returns>受信クラス</returns>
        internal static CDtReceiver<T> CreateReceiver(string name, string handle, Action<T> action)
        {
            var pipe = new AnonymousPipeClientStream(PipeDirection.In, handle);
            try
            {
                return new CDtReceiver<T>(name, pipe, action);
            }
            catch
            {
                // The pipe is disposed if construction fails, so its handle is not left open.
                pipe.Dispose();
                throw;
            }
        }

        #region Constructor

        private CDtReceiver(string threadName, AnonymousPipeClientStream pipe, Action<T> action)
        {
            m_threadName = threadName;
            m_pipe = pipe;
            m_action = action;
        }

        #endregion
        #region Methods

        /// <summary>
        /// 受信用スレッドを開始する
        /// </summary>
        /// <returns>開始したらtrue</returns>
        public bool Start()
        {
            CDtDmsDbmLogging.LogFunctionStart();
            bool started = false;
            try
            {
                //  初期化シーケンスは、スレッドを起動するのみ。
                object ret = m_formatter.Deserialize(m_pipe);
                // Any first object other than CDtStart leaves the thread unstarted, and Start
                // returns false.
                if (ret is CDtStart)
                {
                    m_thread = new Thread(this.threadStart);
                    m_thread.IsBackground = true;
                    m_thread.Name = m_threadName;
                    m_thread.Start();
                    started = true;
                }
            }
            catch (SerializationException e)
            {
                // A serialization error on a disconnected pipe, for example when the sender closed
                // before the marker arrived, is logged as a warning rather than as an error.
                if(m_pipe != null && ! m_pipe.IsConnected)
                {
                    s_log.LogWarning("pipe fall down");
                    s_log.LogWarning("{0} : {1}", e.GetType().Name, e.Message);
                }
                else
                {
                    s_log.LogErrorException(e);
                }
                started = false;
            }
            CDtDmsDbmLogging.LogFunctionEnd("return {0}", started);
            return started;
        }

        /// <summary>
        /// 受信用スレッドを再開する
        /// </summary>
        public void Restart()
        {
            CDtDmsDbmLogging.LogFunctionStart();
            // Unlike Start, this reads no CDtStart marker; a new read thread continues on the same
            // pipe.
            m_thread = new Thread(this.threadStart);
            m_thread.IsBackground = true;
            m_thread.Name = m_threadName;
            m_thread.Start();
            CDtDmsDbmLogging.LogFunctionEnd();
        }

        /// <summary>
        /// 受信用スレッドの終了待機
        /// </summary>
        public void Join()
        {
            // m_thread is null until a thread has been started.
            m_thread.Join();
        }

        private void threadStart()
        {
            s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "pipe read pooling start");
            m_isStop = false;
            try
            {
                // All reads after the CDtStart marker go through this buffer.
                bufs = new BufferedStream(m_pipe);
                while(!m_isStop)
                {
                    object ret = m_formatter.Deserialize(bufs);
                    // CDtEnd ends the loop normally; every other object is cast to T and passed to
                    // the action.
                    if(ret is CDtEnd)
                    {
                        break;
                    }
                    m_action((T) ret);
                }
            }
            catch(IOException e)
            {
                // A broken pipe is expected when the other side goes away, so it is only logged as
                // a warning.
                s_log.LogWarning("pipe fall down");
                s_log.LogWarning("{0} : {1}", e.GetType().Name, e.Message);
            }
            catch(SerializationException e)
            {
                if(m_pipe != null && !m_pipe.IsConnected)
                {
                    s_log.LogWarning("pipe fall down");
                    s_log.LogWarning("{0} : {1}", e.GetType().Name, e.Message);
                }
                else
                {
                    s_log.LogErrorException(e);
                }
            }
            finally
            {
                s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "pipe read pooling end");
                // However the loop ends, the pipe and the buffer are released, so this receiver
                // cannot read again afterwards.
                Dispose(true);
            }
        }

        /// <summary>
        /// 受信用スレッドを停止する
        /// </summary>
        public void Stop()
        {
            try
            {
                // CDtEnd is written only when the buffer is writable and the pipe is still
                // connected; otherwise Stop does nothing.
                if(bufs != null && bufs.CanWrite
                && m_pipe != null && m_pipe.IsConnected)
                {
                    m_formatter.Serialize(bufs, new CDtEnd());
                }
            }
            catch (ArgumentException e)
            {
                // ArgumentException is logged and swallowed; any other exception is logged and
                // rethrown to the caller.
                s_log.LogWarning("ArgumentException Occured. m_formatter is disposed");
                s_log.LogErrorException(e);
            }
            catch (Exception e)
            {
                s_log.LogWarning("Exception Occured. m_formatter is disposed");
                s_log.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            if (!m_isDisposed)
            {
                m_isDisposed = true;
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Raising the stop flag ends the read loop at the next packet boundary. The pipe
                // is disposed before the buffer that wraps it.
                m_isStop = true;
                if (m_pipe != null)
                {
                    m_pipe.Dispose();
                }
                if (bufs != null)
                {
                    bufs.Dispose();
                }
                s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "receiver dispose");
            }
        }

        internal EventHandler DisposeHandler
        {
            get
            {
                // CreateReceiver attaches this handler to the sending process's Exited event.
                return new EventHandler(OnDispose);
            }
        }

        private void OnDispose(object sender, EventArgs e)
        {
            // Skipped once Dispose has run.
            if (!m_isDisposed)
            {
                Stop();
                Dispose();
            }
        }

        #endregion
    }

    /// <summary>
    /// パケットを非同期に送信するクラス
    /// </summary>
    /// <typeparam name="T">送受信するパケットの基底クラス</typeparam>
    public class CDtRequester<T> : IDisposable where T : IDtData
    {
        #region Fields

        private static CDtDmsDbmLogging s_log = CDtDmsDbmLogging.GetInstance();

        /// <summary>
        /// Owner of this requester, used after a failed send to launch a new child.
        /// </summary>
        private CDtHelper<T> m_helper;
        private BinaryFormatter m_formatter = new BinaryFormatter();
        private AnonymousPipeServerStream m_pipe = null;

        /// <summary>
        /// Sending worker; each queued packet stays at the head until sendRequest has written it.
        /// </summary>
        private CDtPoolingQuePeek<T> m_pooling;
        /// <summary>
        /// Set by the first Start. From then on, Request restarts the worker in case it ended after
        /// its idle timeout.
        /// </summary>
        private bool m_isStart;
        private bool m_isDisposed;

        #endregion

        /// <summary>
        /// 作る
        /// </summary>
        /// <param name="helper">作るヘルパ</param>
        /// <param name="name">スレッド名</param>
        /// <param name="timeout">スレッドのタイムアウト</param>
        /// <returns>送信クラス</returns>
        internal static CDtRequester<T> CreateRequester(CDtHelper<T> helper, string name, int timeout)
        {
            try
            {
                return new CDtRequester<T>(helper, name, timeout);
            }
            catch
            {
                throw;
            }
        }

        private CDtRequester(CDtHelper<T> helper, string name, int timeout)
        {
            m_helper = helper;
            // sendRequest becomes the peek handler, so its result decides whether the head packet
            // is removed.
            m_pooling = new CDtPoolingQuePeek<T>(name, sendRequest, timeout);
        }

        #region Methods

        internal string CreatePipeHandle()
        {
            try
            {
                // Any earlier pipe is disposed, so only the handle for the newest child stays
                // open.
                if (m_pipe != null)
                {
                    m_pipe.Dispose();
                }
                // Out direction with an inheritable handle: this side only writes, and the child
                // process opens the client end from the handle string.
                m_pipe = new AnonymousPipeServerStream(PipeDirection.Out, HandleInheritability.Inheritable);
                return m_pipe.GetClientHandleAsString();
            }
            catch
            {
                if (m_pipe != null)
                {
                    m_pipe.Dispose();
                }
                throw;
            }
        }

        internal void DisposeLocalCopyOfClientHandle()
        {
            if (m_pipe != null && !m_pipe.SafePipeHandle.IsInvalid)
            {
                m_pipe.DisposeLocalCopyOfClientHandle();
            }
        }

        internal bool Start()
        {
            try
            {
                // This process's copy of the client handle is closed once the child holds its own.
                // When the child closes its end, writes here then fail with an IOException that
                // sendRequest can react to.
                this.DisposeLocalCopyOfClientHandle();
                m_isStart = true;
                this.request(new CDtStart());
                // Blocks until the child has read the CDtStart marker, so the worker starts only
                // after a reader has answered.
                m_pipe.WaitForPipeDrain();
                m_pooling.Start();
                return true;
            }
            catch (IOException e)
            {
                s_log.LogWarning("{0} : {1}", e.GetType().Name, e.Message);
            }
            catch (SerializationException e)
            {
                s_log.LogWarning("{0} : {1}", e.GetType().Name, e.Message);
            }
            // Reached when the marker could not be written or drained; the IO or serialization
            // error was only logged.
            return false;
        }

        private void request(IDtData msg)
        {
            m_formatter.Serialize(m_pipe, msg);
            // Flush pushes each packet into the pipe at once.
            m_pipe.Flush();
        }

        private bool sendRequest(T msg)
        {
            try
            {
                this.request(msg);
                return true;
            }
            catch(IOException e)
            {
                s_log.LogWarning("{0} : {1}", e.GetType().Name, e.Message);
            }
            catch(SerializationException e)
            {
                s_log.LogWarning("{0} : {1}", e.GetType().Name, e.Message);
            }
            // On failure the worker is stopped, so Peek keeps the packet at the head. The helper
            // then launches a new child unless the current one is still running. The new child's
            // handshake starts the worker again, and the same packet is sent first.
            m_pooling.Stop();
            m_helper.ProcessStartThread();
            return false;
        }

        /// <summary>
        /// パケットを送信する
        /// </summary>
        /// <param name="msg">送りたいパケット</param>
        public void Request(T msg)
        {
            // Start does nothing while the worker is running and matters only after it has ended,
            // for example after the three-minute idle timeout. Before the first handshake, packets
            // are only queued.
            if (m_isStart)
            {
                m_pooling.Start();
            }
            m_pooling.Enqueue(msg);
        }


        /// <summary>
        /// パイプ側の送信を停止する
        /// </summary>
        public void Stop()
        {
            if (m_pooling != null)
            {
                // Waits for the worker thread to end, so no packet is written at the same time as
                // the CDtEnd below.
                m_pooling.StopWait();
            }

            if (m_pipe != null && m_pipe.IsConnected)
            {
                // Tells the receiver to leave its read loop; the pipe is closed right after.
                request(new CDtEnd());
                m_pipe.Close();
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            if (!m_isDisposed)
            {
                m_isDisposed = true;
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stop runs first, so CDtEnd is sent before the pipe is disposed.
                Stop();
                if (m_pooling != null)
                {
                    m_pooling.Dispose();
                }
                if (m_pipe != null)
                {
                    m_pipe.Dispose();
                }
                s_log.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "requester dispose");
            }
        }

        internal EventHandler DisposeHandler
        {
            get
            {
                return new EventHandler(OnDispose);
            }
        }

        private void OnDispose(object sender, EventArgs e)
        {
            if (!m_isDisposed)
            {
                Dispose();
            }
        }

        #endregion
    }
}
