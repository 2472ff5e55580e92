/*
 * Wraps a named Mutex that is created by InitializeMutex, acquired with WaitOne, and released and
 * closed on Dispose. InitializeMutex must come first; until it is called, WaitOne returns false
 * without waiting.
 */
using System;
using System.Threading;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Mutexのラップ
    /// </summary>
    public class CDtMutexWrapper : IDisposable
    {
        #region Private変数
        /// <summary>Mutex</summary>
        private Mutex m_mutex;
        /// <summary>Disposeフラグ</summary>
        private bool m_disposedValue;
        #endregion Private変数

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtMutexWrapper()
        {
        }

        /// <summary>
        /// Mutexを初期化する
        /// </summary>
        /// <param name="i_mutexName">mutex名</param>
        public void InitializeMutex(string i_mutexName)
        {
            // A null name is routed through ValidateArgument, and the Length check below runs on
            // whatever that returns.
            if(i_mutexName == null)
            {
                // SonarQube対応のためnullを許容しない項目はチェック追加
                i_mutexName = CDtBrowserUtility.ValidateArgument<string>(i_mutexName, "i_mutexName");
            }
            // For Windows, the limits are 260 characters for a fully-qualified path,
            // and 259 characters for the path relative to the root directory.
            var mutexName = i_mutexName;
            // Names of 260 or more characters are cut to their first 258: a 300-character name
            // becomes 258 characters, while a 259-character one is kept whole. Two long names that
            // share their first 258 characters therefore open the same mutex.
            if (i_mutexName.Length >= 260)
            {
                mutexName = i_mutexName.Substring(0, 258);
            }
            // Passing false means the mutex is not owned when created; ownership comes only from
            // WaitOne.
            this.m_mutex = new Mutex(false, mutexName);
        }

        /// <summary>
        /// 制御権を取得する
        /// </summary>
        /// <returns>制御権を取得できたか、どうか</returns>
        public bool WaitOne()
        {
            if (null == m_mutex)
            {
                return false;
            }

            // Blocks with no timeout until ownership is obtained.
            return this.m_mutex.WaitOne();
        }

        #region IDisposable 

        /// <summary>
        /// IDisposable
        /// </summary>
        /// <param name="i_disposing">disposing状態</param>
        protected virtual void Dispose(bool i_disposing)
        {
            if (!this.m_disposedValue)
            {
                if (i_disposing)
                {
                    if (null != m_mutex)
                    {
                        try
                        {
                            // ReleaseMutex throws when the current thread does not own the mutex,
                            // for example if WaitOne was never called. The exception is ignored so
                            // that Close still runs.
                            this.m_mutex.ReleaseMutex();
                        }
                        catch(Exception)
                        {
                            // 制御権を取得できなかった場合は解放できない。
                        }
                        try
                        {
                            this.m_mutex.Close();
                        }
                        catch(Exception)
                        {
                        }
                        this.m_mutex = null;
                    }
                }
                // The flag is set even when i_disposing is false, so a second Dispose does
                // nothing.
                this.m_disposedValue = true;
            }
        }

        /// <summary>
        /// リソースの解放
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            this.Dispose(true); 
        }
        #endregion IDisposable
    }
}
