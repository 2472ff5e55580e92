using System;
using System.Threading;
using System.Windows.Threading;

namespace Selnevel.elroVo.TaskTray.Utility
{
    /// <summary>
    /// 終了通知用プロセスからの終了要求を検知するクラス
    /// </summary>
    /// <remarks>
    /// Waits on the named event that the exit notification process sets. When it is set, TerminateRequested is
    /// raised on the dispatcher of the thread that created the instance (the application's UI thread), once per
    /// signal, until the instance is disposed.
    /// </remarks>
    public sealed class CDtProcessExitEventHandler : IDisposable
    {
        #region メンバ変数

        /// <summary>終了要求イベント</summary>
        private readonly EventWaitHandle m_exitEvent;

        /// <summary>待機の登録</summary>
        private readonly RegisteredWaitHandle m_registeredWait;

        /// <summary>通知先スレッドのディスパッチャ</summary>
        private readonly Dispatcher m_dispatcher;

        /// <summary>排他用オブジェクト</summary>
        private readonly object m_lockObject = new object();

        /// <summary>破棄済みかどうか</summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 終了要求の検知を開始する
        /// </summary>
        /// <param name="i_eventName">終了要求イベント名</param>
        /// <param name="i_terminateRequested">終了要求時に呼ぶハンドラ</param>
        public CDtProcessExitEventHandler(string i_eventName, EventHandler i_terminateRequested)
        {
            if (string.IsNullOrEmpty(i_eventName))
            {
                throw new ArgumentNullException("i_eventName");
            }

            this.TerminateRequested += i_terminateRequested;
            m_dispatcher = Dispatcher.CurrentDispatcher;
            m_exitEvent = new EventWaitHandle(false, EventResetMode.AutoReset, i_eventName);
            m_registeredWait = ThreadPool.RegisterWaitForSingleObject(m_exitEvent, exitEventSignaled, null, Timeout.Infinite, false);
        }

        #endregion

        #region イベント

        /// <summary>
        /// 終了要求
        /// </summary>
        public event EventHandler TerminateRequested;

        #endregion

        #region メソッド

        /// <summary>
        /// 終了要求の検知を終了する
        /// </summary>
        public void Dispose()
        {
            lock (m_lockObject)
            {
                if (m_disposed)
                {
                    return;
                }
                m_disposed = true;
                m_registeredWait.Unregister(null);
                m_exitEvent.Close();
            }
        }

        /// <summary>
        /// 終了要求イベントがセットされた (スレッドプール上で呼ばれる)
        /// </summary>
        private void exitEventSignaled(object i_state, bool i_timedOut)
        {
            lock (m_lockObject)
            {
                if (m_disposed)
                {
                    return;
                }
            }
            m_dispatcher.BeginInvoke(new Action(raiseTerminateRequested));
        }

        /// <summary>
        /// 終了要求を通知する (通知先スレッド上で呼ばれる)
        /// </summary>
        private void raiseTerminateRequested()
        {
            EventHandler handler = this.TerminateRequested;
            if (!m_disposed && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
