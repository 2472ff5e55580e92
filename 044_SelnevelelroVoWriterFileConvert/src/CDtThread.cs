/*
 * Provides a background worker thread that sleeps on a manual-reset event and is driven by setting
 * that event together with an exit flag. BeginThread creates the event and starts ThreadProcedure;
 * WakeUp signals with the flag cleared so the loop waits again, and TerminateThread sets the flag,
 * signals, joins the thread and then closes the event. Derived classes override the thread methods
 * and ThreadProcedure, and read the event and flag through ControlEventHandle and IsExited.
 * Dispose(true) stops the thread before closing the event, and the thread methods throw
 * ObjectDisposedException once the object is disposed.
 */
using System;
using System.Reflection;
using System.Threading;

namespace Selnevel.elroVo.Writer.FileConvert
{
    /// <summary>스레드를 수행하는 바탕이 되는 Class 입니다</summary>
    internal class CDtThread : IDisposable
    {
        #region Fields

        /// <summary>스레드 본체</summary>
        private Thread m_thread;

        /// <summary>스레드 종료 여부</summary>
        private bool _isExited;

        /// <summary>리소스 폐기 여부</summary>
        protected bool m_disposed;
        #endregion
        #region Properties

        /// <summary>스레드 종료 여부를 나타냅니다</summary>
        internal bool IsExited
        {
            // Read by the thread loop after each wake-up to decide whether to leave; written on
            // the caller's thread by TerminateThread and WakeUp.
            get { return _isExited; }
        }

        /// <summary>스레드 신호 전환 Event의 핸들</summary>
        internal EventWaitHandle ControlEventHandle { get; private set; }

        #endregion
        #region Methods

        #region interface

        /// <summary>Default Constructor</summary>
        internal CDtThread()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                // Only the constructor sets m_disposed to false; afterwards it only changes to
                // true, inside Dispose(bool).
                m_disposed = false;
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
        ~CDtThread()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                // The finalizer passes false, so only m_disposed is set and the thread and event
                // are left alone, since other managed objects may already have been finalized.
                Dispose(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Resource Release</summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                Dispose(true);
                // Finalization is suppressed because Dispose(true) has already done everything the
                // finalizer path would.
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Resource Release</summary>
        /// <param name="i_disposing">The Flag of the Disposing(true: user defined area, false: unmanaged area)</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name
                                                                        , "Argument1 = {0}", i_disposing);

                // Guards against a second Dispose, so TerminateThread and Close run once.
                if (m_disposed == false)
                {
                    if (i_disposing == true)
                    {
                        // TerminateThread must run before m_disposed becomes true, because it
                        // checks for disposal and would throw afterwards; being virtual, a derived
                        // override runs here. It closes and clears the event itself when a thread
                        // was running, so the check below only closes an event left without a
                        // thread.
                        TerminateThread();

                        if (ControlEventHandle != null)
                        {
                            ControlEventHandle.Close();
                            ControlEventHandle = null;
                        }
                    }

                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region private

        /// <summary>Clear Member Variables</summary>
        private void clearInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                _isExited = false;
                ControlEventHandle = null;
                m_thread = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>Check m_disposed</summary>
        private void verifyAccessBeforeDispose()
        {
            if (m_disposed == true)
            {
                string _className = GetType().FullName;
                var _exception = new ObjectDisposedException(_className);

                CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", _exception.Message, _exception.InnerException);
                throw _exception;
            }
        }

        #endregion


        #region Methods for a thread

        /// <summary>Start a thread</summary>
        internal virtual bool BeginThread()
        {
            bool _returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                // A manual-reset event that starts unsignalled stays set until the thread itself
                // calls Reset, so a signal given while the thread is busy is not lost.
                ControlEventHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
                if (ControlEventHandle != null)
                {
                    // ThreadProcedure is virtual, so the new thread runs a derived class's
                    // override when there is one.
                    m_thread = new Thread(ThreadProcedure);
                    // Thread is Background, when long latency operation until the termination of the program is difficult.
                    m_thread.IsBackground = true;
                    m_thread.Start();

                    if (m_thread != null)
                    {
                        _returnValue = true;
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogError("BeginThread Error");
                    }
                }
            }
            catch (ThreadStateException _exception)
            {
                // Start failures are logged and rethrown to the caller, with the newly created
                // event left in ControlEventHandle.
                CDtDefines.LOGGER.LogErrorException(_exception);
                throw;
            }
            catch (OutOfMemoryException _exception)
            {
                CDtDefines.LOGGER.LogErrorException(_exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name, "Return = {0}", _returnValue);
            }
            return _returnValue;
        }

        /// <summary>Destroy a thread</summary>
        internal virtual bool TerminateThread()
        {
            bool _returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                // With no started thread this returns false and leaves the event untouched.
                if (m_thread != null)
                {
                    // The flag is set before signalling so the woken loop sees it and leaves; Join
                    // then blocks the caller until ThreadProcedure returns, and only after that is
                    // the event closed and cleared.
                    _isExited = true;
                    ControlEventHandle.Set();
                    m_thread.Join();

                    m_thread = null;
                    ControlEventHandle.Close();
                    ControlEventHandle = null;
                    _returnValue = true;
                }
            }
            catch (Exception _exception)
            {
                CDtDefines.LOGGER.LogErrorException(_exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name, "Return = {0}", _returnValue);
            }
            return _returnValue;
        }

        /// <summary>Wake up a thread</summary>
        internal virtual bool WakeUp()
        {
            bool _returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                // Returns false and does nothing when no thread was started or after
                // TerminateThread cleared both fields.
                if (m_thread != null && ControlEventHandle != null)
                {
                    _returnValue = true;
                    // Clearing the flag first makes the signal a plain wake-up: the loop resets
                    // the event and waits again instead of exiting.
                    _isExited = false;
                    ControlEventHandle.Set();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name, "Return = {0}", _returnValue);
            }
            return _returnValue;
        }

        /// <summary>Thread Procedure</summary>
        internal virtual void ThreadProcedure()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + '.' + MethodBase.GetCurrentMethod().Name);

                verifyAccessBeforeDispose();

                do
                {
                    try
                    {
                        // Waits with no timeout (-1); the base loop does no work of its own, so
                        // each wake-up only leads to the exit flag check.
                        ControlEventHandle.WaitOne(-1);
                    }
                    catch (AbandonedMutexException)
                    {
                        /* NOP */
                    }
                    catch (Exception _exception)
                    {
                        CDtDefines.LOGGER.LogErrorException(_exception);
                        CDtDefines.LOGGER.LogError("WaitOnet Method Error");
                    }
                    // Resetting after each wake-up re-arms the manual-reset event; without it
                    // WaitOne would return at once on every pass and the loop would spin.
                    ControlEventHandle.Reset();
                }
                while (_isExited == false);
            }
            catch (Exception _exception)
            {
                CDtDefines.LOGGER.LogErrorException(_exception);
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
