/*
 * Runs Therefore server actions either directly on a server the caller supplies, or on one
 * background STA thread that owns a server it connects itself. In threaded mode the constructor
 * starts the thread and blocks until its connection attempt ends. DoJobSync then hands one action
 * at a time to that thread through shared fields and three manual-reset events, waits for it to
 * finish and rethrows any exception it stored. Dispose sets a stopping flag and wakes the thread,
 * which leaves its loop and disconnects; if the thread has not ended within the timeout it is
 * aborted. In threaded mode DoJobSync and Dispose share one lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Therefore.API;

namespace Selnevel.elroVo.Common.Therefore {
    internal class Worker : IDisposable {

        private const uint LOG_ID_WAIT_TASK = 0xE0000002u;

        private CDtThereforeLogger debugLogger = new CDtThereforeLogger();

        /// <summary>
        /// Serializes DoJobSync and Dispose, so only one action is handed over at a time and
        /// disposal cannot interleave with a handoff.
        /// </summary>
        private object lockObj = new object();

        private Thread thread;

        private TheServer thereforeServer;

        private Func<TheServer> createConnectedServerDelegate;

        private Action<TheServer> disconnectDelegate;

        /// <summary>
        /// Written on the worker thread after a failed connection or action. The caller reads it
        /// only after waiting on tryConnectedEvent or actionEndEvent.
        /// </summary>
        private Exception threadEx;

        /// <summary>
        /// The action the worker thread runs next. DoJobSync stores it before it raises
        /// actionStartEvent.
        /// </summary>
        private Action<TheServer> m_action;

        /// <summary>
        /// Set by the thread once its connection attempt has ended, whether it succeeded or failed.
        /// </summary>
        private ManualResetEvent tryConnectedEvent;

        /// <summary>
        /// Wakes the thread, either to run an action or to stop. The thread resets it after each
        /// action.
        /// </summary>
        private ManualResetEvent actionStartEvent;

        /// <summary>
        /// Created signalled. DoJobSync resets it before a handoff, and the thread sets it when the
        /// action ends.
        /// </summary>
        private ManualResetEvent actionEndEvent;

        private volatile bool disposed;

        private volatile bool stopping;

        private volatile bool available;

        /// <summary>
        /// Started once the worker becomes usable, in either mode, and never stopped or reset in
        /// this class.
        /// </summary>
        private volatile Stopwatch standingTimeForDoJobSync = new Stopwatch();

        /// <summary>
        /// True only with the server constructor. Actions then run on the caller's thread, with no
        /// lock, events or worker thread.
        /// </summary>
        private readonly bool singleThreadMode;

        /// <summary>
        /// Passed to Thread.Join as milliseconds: 30 * 1000 = 30000 ms, which is 30 seconds.
        /// </summary>
        private const int TimeOutSeconds = 30 * 1000;

        public bool Available {
            get {
                return this.available;
            }
            set {
                this.available = value;
            }
        }

        public Stopwatch StandingTimeForDoJobSync {
            get {
                return this.standingTimeForDoJobSync;
            }
        }

        /// <summary>
        /// Both delegates arrive as object and are cast, so a wrong delegate type throws
        /// InvalidCastException. A constructed instance is always connected and available;
        /// otherwise the constructor throws.
        /// </summary>
        public Worker( object createConnectedServerDelegate, object disconnectDelegate ) {
            string callerName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter( callerName );
            try {
                CDtThereforeUtil.ValidateNullArgument( "createConnectedServerDelegate", createConnectedServerDelegate );
                CDtThereforeUtil.ValidateNullArgument( "disconnectDelegate", disconnectDelegate );
                this.createConnectedServerDelegate = (Func<TheServer>)createConnectedServerDelegate;
                this.disconnectDelegate = (Action<TheServer>)disconnectDelegate;
                this.singleThreadMode = false;
                this.Initialize();
            }
            catch( Exception ex ) {
                debugLogger.Debug( ex, string.Empty );
                throw;
            }
            finally {
                debugLogger.MethodLeave( callerName );
            }
        }

        /// <summary>
        /// The caller keeps ownership of this server. Dispose only drops the reference and never
        /// disconnects it.
        /// </summary>
        public Worker( TheServer server ) {
            string callerName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter( callerName );
            try {
                CDtThereforeUtil.ValidateNullArgument( "server", server );
                this.singleThreadMode = true;
                this.thereforeServer = server;
                this.Available = true;
                this.standingTimeForDoJobSync.Start();
            }
            catch( Exception ex ) {
                debugLogger.Error( ex );
                throw;
            }
            finally {
                debugLogger.MethodLeave( callerName );
            }
        }

        public void DoJobSync( Action<TheServer> action ) {
            string callerName = MethodBase.GetCurrentMethod().Name;
            if( this.singleThreadMode ) {
                debugLogger.MethodEnter( callerName );
                try {
                    CDtThereforeUtil.ValidateNullArgument( "action", action );
                    action.Invoke( this.thereforeServer );
                }
                catch( Exception ex ) {
                    debugLogger.Error( ex );
                    throw;
                }
                finally {
                    debugLogger.MethodLeave( callerName );
                }
            }
            else {
                lock( this.lockObj ) {
                    debugLogger.MethodEnter( callerName );
                    try {
                        CDtThereforeUtil.ValidateNullArgument( "action", action );
                        // Dispose sets this flag under the same lock. Any later call fails here,
                        // before it can touch the events, which are already disposed.
                        if( this.stopping ) {
                            debugLogger.Error( (Exception)null, "instance is disposing or disposed" );
                            throw new CDtThereforeException( CDtThereforeException.ErrorKind.INSTANCE_DISPOSED, "instance is disposing or disposed" );
                        }
                        // The event starts signalled, so it must be reset before the handoff.
                        // Otherwise the wait below would return at once instead of waiting for
                        // this action.
                        this.actionEndEvent.Reset();
                        this.m_action = action;
                        this.actionStartEvent.Set();
                        this.actionEndEvent.WaitOne();
                        // The thread clears threadEx before each action, so a non-null value here
                        // comes from this action. It is rethrown on the caller's thread.
                        if( this.threadEx != null ) {
                            throw this.threadEx;
                        }
                    }
                    catch( Exception ex ) {
                        debugLogger.Error( ex );
                        throw;
                    }
                    finally {
                        debugLogger.MethodLeave( callerName );
                    }
                }
            }
        }

        public void Dispose() {
            string callerName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter( callerName );
            lock( this.lockObj ) {
                try {
                    this.Dispose( true );
                    GC.SuppressFinalize( this );
                }
                finally {
                    debugLogger.MethodLeave( callerName );
                }
            }
        }

        protected virtual void Dispose( bool disposing ) {
            string callerName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter( callerName, new Dictionary<string, object>() {
                { "disposing", disposing }
            } );
            try {
                // A second call does nothing. The flag is set even if cleanup failed, because such
                // a failure is only logged, not rethrown.
                if( this.disposed ) {
                    return;
                }
                if( disposing ) {
                    try {
                        if( !this.singleThreadMode ) {
                            // Setting stopping before waking the thread makes its loop break
                            // instead of running the old action again. Join waits 30000 ms, then
                            // the thread is aborted and joined with no time limit.
                            this.stopping = true;
                            this.actionStartEvent.Set();
                            if( !this.thread.Join( TimeOutSeconds ) ) {
                                this.thread.Abort();
                                this.thread.Join();
                            }
                        }
                        // The events are released only after the thread has ended, so the thread
                        // is no longer waiting on them.
                        this.DisposeEventResource();
                        this.Available = false;
                        this.thread = null;
                        this.thereforeServer = null;
                    }
                    catch( Exception ex ) {
                        debugLogger.Error( ex );
                    }
                }
                this.disposed = true;
            }
            finally {
                debugLogger.MethodLeave( callerName );
            }
        }

        /// <summary>
        /// Body of the worker thread. If connecting fails, the exception is stored and the thread
        /// returns without disconnecting. tryConnectedEvent is set in both cases, so Initialize is
        /// released.
        /// </summary>
        private void Execute() {
            string callerName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter( callerName );
            try {
                try {
                    this.thereforeServer = this.createConnectedServerDelegate.Invoke();
                }
                catch( Exception ex ) {
                    debugLogger.Debug( ex, "threadID [{0}] error.", Thread.CurrentThread.ManagedThreadId );
                    this.threadEx = ex;
                    return;
                }
                finally {
                    this.tryConnectedEvent.Set();
                }

                try {
                    debugLogger.Information( LOG_ID_WAIT_TASK, "threadID [{0}] starts to wait task.", Thread.CurrentThread.ManagedThreadId );
                    // The start event is reset before the end event is set. Without this order the
                    // loop would see the start event still set and run the same action again.
                    while( this.actionStartEvent.WaitOne() ) {
                        if( this.stopping ) {
                            break;
                        }
                        try {
                            this.threadEx = null;
                            this.m_action.Invoke( this.thereforeServer );
                        }
                        catch( Exception ex ) {
                            debugLogger.Error( ex, "threadID [{0}] error.", Thread.CurrentThread.ManagedThreadId );
                            this.threadEx = ex;
                        }
                        this.actionStartEvent.Reset();
                        this.actionEndEvent.Set();
                    }
                    debugLogger.Information( LOG_ID_WAIT_TASK, "threadID [{0}] ends to wait task.", Thread.CurrentThread.ManagedThreadId );
                }
                catch( Exception ex ) {
                    // If the loop itself fails, actionEndEvent is still set, so a caller blocked
                    // in DoJobSync is released and receives the stored exception.
                    debugLogger.Error( ex, "threadID [{0}] error.", Thread.CurrentThread.ManagedThreadId );
                    this.threadEx = ex;
                    this.actionEndEvent.Set();
                }
                finally {
                    // Runs whenever the loop ends, after a stop request or an error, so the
                    // connected server is always disconnected on this thread.
                    this.disconnectDelegate.Invoke( this.thereforeServer );
                }
            }
            finally {
                debugLogger.MethodLeave( callerName );
            }
        }

        private void Initialize() {
            string callerName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter( callerName );

            try {
                this.tryConnectedEvent = new ManualResetEvent( false );
                this.actionStartEvent = new ManualResetEvent( false );
                this.actionEndEvent = new ManualResetEvent( true );
                this.thread = new Thread( new ThreadStart( this.Execute ) );
                this.thread.IsBackground = true;
                // The apartment state must be set before Start. Every action and the final
                // disconnect run on this single STA thread.
                this.thread.SetApartmentState( ApartmentState.STA );
                this.thread.Start();

                // Blocks until the thread has tried to connect. A stored exception means the
                // connection failed, and it is rethrown to the constructor.
                this.tryConnectedEvent.WaitOne();

                if( this.threadEx != null ) {
                    throw this.threadEx;
                }

                this.Available = true;
                this.standingTimeForDoJobSync.Start();
            }
            catch( Exception ex ) {
                debugLogger.Debug( ex, string.Empty );
                this.DisposeEventResource();
                try {
                    // Connection failures leave the server null, so a disconnect happens here only
                    // if a server was assigned. Only a CDtThereforeException from the disconnect
                    // is swallowed; the original exception is then rethrown.
                    if( this.thereforeServer != null ) {
                        this.disconnectDelegate.Invoke( this.thereforeServer );
                        this.thereforeServer = null;
                    }
                }
                catch( CDtThereforeException exception ) {
                    debugLogger.Error( exception );
                }
                throw;
            }
            finally {
                debugLogger.MethodLeave( callerName );
            }
        }

        /// <summary>
        /// Each event is disposed and set to null, so a repeated call skips the events already
        /// released.
        /// </summary>
        private void DisposeEventResource() {
            string callerName = MethodBase.GetCurrentMethod().Name;
            debugLogger.MethodEnter( callerName );
            try {
                if( this.tryConnectedEvent != null ) {
                    this.tryConnectedEvent.Dispose();
                    this.tryConnectedEvent = null;
                }

                if( this.actionStartEvent != null ) {
                    this.actionStartEvent.Dispose();
                    this.actionStartEvent = null;
                }

                if( this.actionEndEvent != null ) {
                    this.actionEndEvent.Dispose();
                    this.actionEndEvent = null;
                }
            }
            finally {
                debugLogger.MethodLeave( callerName );
            }
        }
    }
}
