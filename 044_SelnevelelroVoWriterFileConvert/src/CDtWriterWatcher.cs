/*
 * Runs a worker thread that owns a message window, waits for a window message registered under a
 * fixed name, and then polls the converter until it reports the conversion finished. BeginThread
 * registers the message name and starts the thread; ThreadProcedure creates the window on that
 * thread, signals a ManualResetEvent, and alternates between a 100 ms wait on the inherited
 * control event and one PeekMessage call. Callers use CheckMessageReceiver to wait for the window
 * and GetMessageReceiverHandle to obtain its handle, and Initialize must supply a converter before
 * any message is handled. Stopping goes through the inherited TerminateThread, which the loop
 * notices through IsExited.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>Watcher for Selnevel Device Writer</summary>
    internal class CDtWriterWatcher : CDtThread
    {
        #region Defines

        /// <summary>Selnevel DRV Finish Message</summary>
        private const string WRITER_FINISH_MESSAGE = "Selnevel DRV Finished";

        /// <summary>Job에서 대기하는 시간(milli seconds)</summary>
        private const int JOB_WAIT = 100;

        /// <summary>메시지 수신자의 생성 결과를 확인하는 시간(milli seconds)</summary>
        private const int CHECK_WAIT = 500;

        /// <summary>메시지 수신자의 생성 결과를 확인하는 횟수</summary>
        private const int CHECK_RETRY_COUNT = 10;

        #endregion
        #region Fields

        /// <summary>데이터 변환기</summary>
        private CDtConverter m_converter;

        /// <summary>Selnevel DRV Finish Message ID</summary>
        private uint m_writerFinishMessageId;

        /// <summary>메시지 수신자</summary>
        private CDtMessageReceiverWindow m_messageReceiver;

        /// <summary>메시지 수신자의 생성 결과 동기 발생 핸들</summary>
        private ManualResetEvent m_messageReceiverWindowCreateWaitHandle = null;
        #endregion
        #region Methods

        #region interface

        /// <summary>Default Constructor</summary>
        internal CDtWriterWatcher()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                // The base constructor has already run its own clearInformation; this one resets
                // the watcher fields and creates the window-creation event shared by
                // ThreadProcedure and CheckMessageReceiver.
                clearInformation();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Destructor
        /// this will called at gc(Garbage Collection) time.
        /// </summary>
        ~CDtWriterWatcher()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
                // Destructor, handle for unmanaged resources clean-up
                Dispose(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Resource Release</summary>
        /// <param name="i_disposing">The Flag of the Disposing(true: user defined area, false: unmanaged area)</param>
        protected override void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Argument1 = {0}", i_disposing);

                if (m_disposed == false)
                {
                    if (i_disposing == true)
                    {
                        // The thread is stopped before the window is disposed, so the message loop
                        // is no longer using the window when it goes away.
                        TerminateThread();

                        if (m_messageReceiver != null)
                        {
                            m_messageReceiver.Dispose();
                            m_messageReceiver = null;
                        }

                        if (m_messageReceiverWindowCreateWaitHandle != null)
                        {
                            m_messageReceiverWindowCreateWaitHandle.Close();
                            m_messageReceiverWindowCreateWaitHandle = null;
                        }
                    }

                    // base.Dispose calls TerminateThread again through the override; with m_thread
                    // already null it returns false, and it is where m_disposed becomes true.
                    base.Dispose(i_disposing);
                    // Runs on both the disposing and the finalizer paths and resets the converter,
                    // message id and window fields.
                    clearInformation();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Initialize Information</summary>
        /// <param name="i_converter">The data converter.</param>
        internal void Initialize(CDtConverter i_converter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Argument1 = {0}", i_converter);

                verifyAccessBeforeDispose();

                // A null converter is accepted; the thread loop then only waits on the control
                // event and never reads messages.
                m_converter = i_converter;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Start a thread</summary>
        internal override bool BeginThread()
        {
            var _returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                // RegisterWindowMessage returns 0 on failure, in which case no thread is started
                // and false is returned; every process registering the same string receives the
                // same message id.
                m_writerFinishMessageId = NativeMethods.RegisterWindowMessage(WRITER_FINISH_MESSAGE);
                if (m_writerFinishMessageId != 0)
                {
                    _returnValue = base.BeginThread();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
            return _returnValue;
        }

        /// <summary>Destroy a thread</summary>
        internal override bool TerminateThread()
        {
            bool _returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                _returnValue = base.TerminateThread();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
            return _returnValue;
        }

        /// <summary>Thread Procedure</summary>
        internal override void ThreadProcedure()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                // Create Window
                m_messageReceiver = createMessageReceiver();

                // 메시지 수신자 생성 결과 확인 핸들에 생성여부 설정
                m_messageReceiverWindowCreateWaitHandle.Set();

                // Holds the last message removed from the queue; once the finish message arrives
                // no more messages are peeked, so that message is what IsCompletedConversion
                // receives on every poll of the job.
                NativeMethods.MSG _message = new NativeMethods.MSG();

                var _isEnableThread = true;
                // False while watching for the finish message, true while waiting for the
                // converter to report completion.
                var _isJobStart = false;

                while (_isEnableThread == true)
                {
                    // Job의 Wait Time
                    var _isSignal = false;
                    try
                    {
                        // The 100 ms timeout serves as both the exit check and the polling
                        // interval: a signal ends the wait early, and a timeout falls through to
                        // the work below.
                        _isSignal = ControlEventHandle.WaitOne(JOB_WAIT);
                    }
                    catch (Exception)
                    {
                        // Thread종료 시 Timeout 시간보다 대기 시간이 길 경우 Exception발생 대신 신호 대기 상태로 간주
                        _isSignal = false;
                    }

                    if (_isSignal == true)
                    {
                        // 스레드가 신호 대기 상태가 되었으므로, 신호 발생 핸들을 리셋
                        ControlEventHandle.Reset();

                        // 스레드 종료
                        if (IsExited == true)
                        {
                            // WakeUp also signals but clears IsExited, so it only cuts the current
                            // wait short without ending the loop.
                            _isEnableThread = false;
                        }
                    }
                    else
                    {
                        // 신호 발생에 의하여 스레드가 신호 대기 상태가 되지 않았으면 작업 수행
                        if (m_messageReceiver != null && m_converter != null)
                        {
                            // 작업이 시작되지 않았으면 메시지 감시, 작업이 시작되었으면 종료 메시지 로그 유무 확인
                            if (_isJobStart == false)
                            {
                                // 메시지 확인
                                if (NativeMethods.PeekMessage(out _message, m_messageReceiver.Handle, 0, 0, NativeMethods.PM_REMOVE) == true)
                                {
                                    // Only the registered finish message switches to the job
                                    // phase; every removed message, including this one, is still
                                    // translated and dispatched to the window procedure.
                                    if (_message.msg == m_writerFinishMessageId)
                                    {
                                        _isJobStart = true;
                                    }

                                    // 가상 키 메시지        →    문자 메시지로 변환
                                    NativeMethods.TranslateMessage(ref _message);
                                    // 메시지 수신자 프로시저에 메시지 전송
                                    NativeMethods.DispatchMessage(ref _message);
                                }
                            }

                            // 작업이 시작되었으면
                            if (_isJobStart == true)
                            {
                                // 종료 메시지 로그 수신 여부 확인
                                if (m_converter.IsCompletedConversion(_message) == true)
                                {
                                    // 작업 시작 상태를 리셋
                                    _isJobStart = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception _exception)
            {
                // An exception in the loop, including one from creating the window, ends the
                // thread after logging; if creation failed the window event is never set, so
                // CheckMessageReceiver runs out its retries.
                CDtDefines.LOGGER.LogErrorException(_exception);
            }
            finally
            {
                if (m_messageReceiver != null)
                {
                    // Application.ExitThread is only called when a window was created on this
                    // thread.
                    Application.ExitThread();
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>메시지 수신자가 정상적으로 생성되었는지 확인</summary>
        internal bool CheckMessageReceiver()
        {
            bool _returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                // 생성 대기 OR Retry Count
                for (int _checkRetryCount = 0; _checkRetryCount < CHECK_RETRY_COUNT; _checkRetryCount++)
                {
                    // Ten checks with 500 ms waits bound the wait at about 5 seconds when the
                    // window never appears; once the event is set WaitOne returns at once and the
                    // next pass finds the window.
                    if (m_messageReceiver == null)
                    {
                        m_messageReceiverWindowCreateWaitHandle.WaitOne(CHECK_WAIT);
                    }
                    else
                    {
                        _returnValue = true;
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name, "Return = {0}", _returnValue);
            }
            return _returnValue;
        }

        /// <summary>메시지 수신자의 핸들을 반환</summary>
        internal IntPtr GetMessageReceiverHandle()
        {
            IntPtr _returnValue = IntPtr.Zero;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                if (m_messageReceiver != null)
                {
                    // IntPtr.Zero is returned until the watcher thread has created the window.
                    _returnValue = m_messageReceiver.Handle;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name, "Return = {0}", _returnValue);
            }
            return _returnValue;
        }

        #endregion
        #region private

        /// <summary>Check m_disposed</summary>
        private void verifyAccessBeforeDispose()
        {
            // The base class's check is private, so this class keeps its own copy, reading the
            // inherited m_disposed.
            if (m_disposed == true)
            {
                string _className = GetType().FullName;
                var _exception = new ObjectDisposedException(_className);

                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", _exception.Message, _exception.InnerException);
                throw _exception;
            }
        }

        /// <summary>메시지 수신자 생성</summary>
        private CDtMessageReceiverWindow createMessageReceiver()
        {
            CDtMessageReceiverWindow _returnValue = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                // Called from ThreadProcedure, so the window belongs to the watcher thread and its
                // messages arrive in the queue that the PeekMessage loop reads.
                _returnValue = new CDtMessageReceiverWindow();
                _returnValue.Initialize();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name, "Return = {0}", _returnValue);
            }
            return _returnValue;
        }

        /// <summary>Clear Member Variables</summary>
        private void clearInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                m_converter = null;

                m_writerFinishMessageId = 0;
                m_messageReceiver = null;
                // Each call creates a new unsignalled event; the one made by the constructor's
                // call is the event ThreadProcedure sets after creating the window.
                m_messageReceiverWindowCreateWaitHandle = new ManualResetEvent(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #endregion
    }
}
