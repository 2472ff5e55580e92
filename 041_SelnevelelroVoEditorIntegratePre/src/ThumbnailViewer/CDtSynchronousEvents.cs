#if DEBUG
#define WITH_LOG
#endif // DEBUG

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>Class for synchronization event</summary>
    internal class CDtSynchronousEvents : IDisposable
    {
        #region Private Field

        /// <summary>Exit thread event</summary>
        private ManualResetEvent _exitThreadEvent;
        /// <summary>Run event</summary>
        private ManualResetEvent _runEvent;
        /// <summary>Stop notify event</summary>
        private ManualResetEvent m_stopNotifyEvent;
        /// <summary>Stop reply event</summary>
        private ManualResetEvent m_stopReplyEvent;
        /// <summary>Disposed flag</summary>
        private bool m_disposed = false;
        #endregion // Private Field

        #region Public Method

        /// <summary>Constructor.</summary>
        public CDtSynchronousEvents()
        {
            this._exitThreadEvent = new ManualResetEvent(false);
            this._runEvent = new ManualResetEvent(false);
            this.m_stopNotifyEvent = new ManualResetEvent(false);
            this.m_stopReplyEvent = new ManualResetEvent(false);
        }

        /// <summary>Dead stop.</summary>
        /// <remarks>Stop a thread that performs a running wait signal at any time.</remarks>
        /// <exception cref="ObjectDisposedException"> Disposed Object.</exception>
        public void DeadStop()
        {
#if WITH_LOG
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Check Argument
                /////////////////
                CheckExceptionDisposed();

                /////////////////
                // Process : 
                /////////////////
                this._runEvent.Reset();
                this.m_stopReplyEvent.Reset();
                this.m_stopNotifyEvent.Set();

                WaitHandle[] objs =
                {
                    this.m_stopReplyEvent, this._exitThreadEvent
                };
                WaitHandle.WaitAny(objs, 10000);
                this.m_stopReplyEvent.Reset();
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                throw;
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }

        /// <summary>Wait run.</summary>
        /// <remarks>
        /// Stand by the run of the run, and return false to exit thread event.
        /// The run standby should perform the exit thread event iteration as well and enter the standby to run.
        /// </remarks>
        /// <exception cref="ObjectDisposedException"> Disposed Object.</exception>
        /// <returns>true: Can run, false: Exiting thread</returns>
        public bool WaitRun()
        {
            bool ret = false;

            try
            {
                /////////////////
                // Check Argument
                /////////////////
                CheckExceptionDisposed();

                /////////////////
                // Process : 
                /////////////////
                WaitHandle[] evs =
                {
                    this.m_stopNotifyEvent, this._exitThreadEvent, this._runEvent
                };
                while (WaitHandle.WaitAny(evs) == 0)
                {
                    this.m_stopNotifyEvent.Reset();
                    this.m_stopReplyEvent.Set();
                }

                int countRunEvent = 0;
                bool isExitThreadNotSignaled = false;
                bool isRunEventSignaled = false;
                do
                {
                    isExitThreadNotSignaled = !this._exitThreadEvent.WaitOne(50);
                    isRunEventSignaled = this._runEvent.WaitOne(50);
                    ret = isExitThreadNotSignaled & isRunEventSignaled;
                    countRunEvent++;
                }
                while (!ret && countRunEvent < 10);

                if ((!ret) & isExitThreadNotSignaled)
                {
                    CDtDefines.Logger.LogComment(15u, "WaitRun() reset. beRun={0}, isExitThreadSignal={1}, isRunEventSignal={2}", ret, isExitThreadNotSignaled, isRunEventSignaled);
                    ret = true;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                throw;
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>Character string information conversion function.</summary>
        /// <returns>Character string in which the information of this object is represented.</returns> 
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "RunEvent: {0} ExitThreadEvent: {1}", this.RunEvent, this.ExitThreadEvent);
        }
        #endregion // Public Method

        #region Public Properties

        /// <summary>
        /// Gets Run Event
        /// </summary>
        public ManualResetEvent RunEvent
        {
            [SuppressMessage("Microsoft.Design", "CA1062")]
            get { return this._runEvent; }
        }

        /// <summary>
        /// Gets Exit Thread Event
        /// </summary>
        public ManualResetEvent ExitThreadEvent
        {
            [SuppressMessage("Microsoft.Design", "CA1062")]
            get { return this._exitThreadEvent; }
        }
        #endregion // Public Properties

        #region IDispose Pattern
        #region Public Method

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
#if WITH_LOG
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            try
            {
                /////////////////
                // Dispose
                /////////////////
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
#if WITH_LOG
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }
        #endregion // Public Method

        #region Protected Method

        /// <summary>Release all the resources.</summary>
        /// <param name="i_disposing"> true: Release managed object resources, false: Release unmanaged object resources only.</param>
        [SuppressMessage("Microsoft.Usage", "CA1816")]
        protected virtual void Dispose(bool i_disposing)
        {
#if WITH_LOG
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG

            try
            {
                /////////////////
                // Discard managed resources
                /////////////////
                if (!this.m_disposed & i_disposing)
                {
                    if (this._runEvent != null)
                    {
                        this._runEvent.Close();
                        this._runEvent = null;
                    }
                    if (this._exitThreadEvent != null)
                    {
                        this._exitThreadEvent.Close();
                        this._exitThreadEvent = null;
                    }
                    if (this.m_stopNotifyEvent != null)
                    {
                        this.m_stopNotifyEvent.Close();
                        this.m_stopNotifyEvent = null;
                    }
                    if (this.m_stopReplyEvent != null)
                    {
                        this.m_stopReplyEvent.Close();
                        this.m_stopReplyEvent = null;
                    }
                }
            }
            finally
            {
                this.m_disposed = true;
#if WITH_LOG
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
#endif // WITH_LOG
            }
        }

        /// <summary>Calls the discard check process.</summary>
        /// <exception cref="ObjectDisposedException"> Disposed Object.</exception>
        protected void CheckExceptionDisposed()
        {
            if (this.m_disposed)
            {
                ObjectDisposedException objectDisposedException = new ObjectDisposedException(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                CDtDefines.Logger.LogError("{0}", objectDisposedException.Message);
                throw objectDisposedException;
            }
        }
        #endregion // Protected Method
        #endregion // IDispose Pattern
    }
}
