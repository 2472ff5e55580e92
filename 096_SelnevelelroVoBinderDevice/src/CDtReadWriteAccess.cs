using System;

namespace Selnevel.elroVo.Binder.Device
{
    using System.Threading;

    /// <summary>
    /// Class for Synchronization of write to shared resource and read shared resource
    /// </summary>
    internal class CDtReadWriteAccess : IDisposable
    {
        #region Member Variable

        /// <summary>
        /// Lock for exclusive access to the shared resource
        /// </summary>
        private ReaderWriterLockSlim m_locker = null;

        /// <summary>
        /// Current status
        /// </summary>
        private bool m_disposed = false;

        #endregion Member Variable

        #region Member function

        #region Constructor/Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtReadWriteAccess()
        {
            // The default constructor uses no-recursion mode. Entering a lock this thread already
            // holds would throw LockRecursionException, which is why canReadLock and canWriteLock
            // are checked first.
            this.m_locker = new ReaderWriterLockSlim();
        }

        #endregion Constructor/Destructor

        #region Read and write lock 

        /// <summary>
        /// Read lock
        /// </summary>
        /// <param name="i_action">Execute method</param>
        public void ReadAccess(Action i_action)
        {
            // The flag is true only if this call entered the lock. That way, finally exits only
            // what was entered here and never a lock held by an outer call.
            bool isExistLock = false;

            try
            {
                // This throws ObjectDisposedException after Dispose. It sits inside try, but
                // nothing is held yet, so finally exits nothing.
                this.CheckExceptionDisposed();

                if (null != i_action)
                {
                    // If this thread already holds the write or upgradeable lock, the action runs
                    // under that lock without entering again. Only one thread can hold the
                    // upgradeable lock, so ReadAccess calls from different threads run one at a
                    // time.
                    if (this.canReadLock())
                    {
                        this.m_locker.EnterUpgradeableReadLock();
                        isExistLock = true;
                    }

                    // A null action is skipped without locking.
                    i_action();
                }
            }
            finally
            {
                if (isExistLock)
                {
                    this.m_locker.ExitUpgradeableReadLock();
                }
            }
        }

        /// <summary>
        /// Write lock
        /// </summary>
        /// <param name="i_action">Execute method</param>
        public void WriteAccess(Action i_action)
        {
            bool isExistLock = false;

            try
            {
                this.CheckExceptionDisposed();

                if (null != i_action)
                {
                    // Inside a ReadAccess action, this upgrades the held upgradeable lock to a
                    // write lock. Inside a WriteAccess action, it runs under the write lock
                    // already held.
                    if (this.canWriteLock())
                    {
                        this.m_locker.EnterWriteLock();
                        isExistLock = true;
                    }

                    i_action();
                }
            }
            finally
            {
                if (isExistLock)
                {
                    this.m_locker.ExitWriteLock();
                }
            }
        }

        #endregion Read and write lock 

        #region IDisposable implementation

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Call the method of protected
            Dispose(true);

            // Suppress finalization
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="i_disposing">True if the calling dispose(), otherwise false.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                // Repeated calls do nothing once the lock has been released and set to null.
                if (!this.m_disposed)
                {
                    if (null != this.m_locker)
                    {
                        this.m_locker.Dispose();
                        this.m_locker = null;
                    }
                }
            }
            finally
            {
                // The flag is set even if disposing the lock throws, so later calls fail with
                // ObjectDisposedException.
                this.m_disposed = true;
            }
        }

        #endregion IDisposable implementation

        #region As for the update of locker

        /// <summary>
        /// Precondition check to call the ReadAccess()
        /// </summary>
        /// <returns>Results of the check</returns>
        protected bool canReadLock()
        {
            return false == this.m_locker.IsWriteLockHeld &&
                    false == this.m_locker.IsUpgradeableReadLockHeld;
        }

        /// <summary>
        /// Precondition check to call the WriteAccess()
        /// </summary>
        /// <returns>Results of the check</returns>
        protected bool canWriteLock()
        {
            return false == this.m_locker.IsWriteLockHeld;
        }

        #endregion As for the update of locker

        #region Exception check

        /// <summary>
        /// Exception check
        /// </summary>
        protected void CheckExceptionDisposed()
        {
            if (this.m_disposed)
            {
                throw new ObjectDisposedException("CDtReadWriteAccess." +
                                Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("CheckExceptionDisposed"));
            }
        }

        #endregion Exception check

        #endregion Member function
    }
}
