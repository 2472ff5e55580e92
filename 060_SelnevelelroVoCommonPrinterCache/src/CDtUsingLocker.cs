/*
 * Takes a read or write lock on a given ReaderWriterLockSlim when constructed and releases it on
 * Dispose, so a using block holds the lock for exactly its body.
 */
using System;
using System.Threading;

namespace Selnevel.elroVo.Common.PrinterCacheManager
{
    public class CDtUsingLocker : IDisposable
    {
        #region 内部定義-列挙型／構造体

        public enum DtAction
        {
            None = 0,
            Read = 1,
            Write = 2
        }

        #endregion

        #region フィールド

        private DtAction m_action = DtAction.None;
        private ReaderWriterLockSlim m_lockObject = null;

        private bool m_locked = false;
        private bool m_disposed = false;

        #endregion

        #region コンストラクタ／デストラクタ

        /// <summary>
        /// The fields are set before the null check. A null lock throws without acquiring anything,
        /// and DtAction.None or any unlisted value acquires nothing, leaving m_locked false.
        /// </summary>
        public CDtUsingLocker(DtAction i_action, ReaderWriterLockSlim i_lockObject)
        {
            this.m_action = i_action;
            this.m_lockObject = i_lockObject;
            this.m_locked = false;

            if (i_lockObject == null)
            {
                throw new ArgumentNullException("i_lockObject");
            }

            if (this.m_action == DtAction.Read)
            {
                this.m_lockObject.EnterReadLock();
                this.m_locked = true;
            }

            if (this.m_action == DtAction.Write)
            {
                this.m_lockObject.EnterWriteLock();
                this.m_locked = true;
            }
        }

        #endregion

        #region メソッド（インタフェース実装）

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Exits whichever mode was entered; ReaderWriterLockSlim expects the exit to happen on the
        /// thread that entered. Clearing the fields, and setting m_disposed in finally, makes a
        /// second Dispose do nothing, even if the exit threw.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                if (!this.m_disposed && this.m_locked)
                {
                    if (this.m_action == DtAction.Read)
                    {
                        this.m_lockObject.ExitReadLock();
                    }
                    else if (this.m_action == DtAction.Write)
                    {
                        this.m_lockObject.ExitWriteLock();
                    }

                    this.m_action = DtAction.None;
                    this.m_lockObject = null;
                }
            }
            finally
            {
                this.m_disposed = true;
            }
        }

        #endregion

        #endregion
    }
}
