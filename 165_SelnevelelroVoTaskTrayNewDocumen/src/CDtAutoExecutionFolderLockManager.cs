/*
 * Process-wide registry of folder locks, each folder held by a CDtAutoExecutionFolderLocker stored
 * in one list and matched by path. A folder must first be added with Regist; after that Lock and
 * Unlock toggle its exclusive info-file handle, and Unregist releases and disposes it. IsLocked
 * also checks the info file on disk and drops a held lock when the file no longer names this
 * machine and user. ReleaseOwner deletes this machine's info file through a temporary locker,
 * whether or not the folder is registered. After Dispose, the methods that call ThrowIfDisposed
 * throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行対象フォルダロック管理クラス。
    /// </summary>
    public class CDtAutoExecutionFolderLockManager : IDisposable
    {
        /// <summary>
        /// 唯一のインスタンス。
        /// </summary>
        public static CDtAutoExecutionFolderLockManager Instance { get; } = new CDtAutoExecutionFolderLockManager();

        /// <summary>
        /// ロック情報リスト。
        /// </summary>
        private List<CDtAutoExecutionFolderLocker> m_lockList;

        /// <summary>
        /// 破棄済みフラグ。
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private CDtAutoExecutionFolderLockManager()
        {
            // Starts empty; entries are added only by Regist and removed by Unregist or Dispose.
            m_lockList = new List<CDtAutoExecutionFolderLocker>();
        }

        #region IDisposable メンバ

        /// <summary>
        /// 破棄処理。
        /// </summary>
        public void Dispose()
        {
            // Disposing also disposes every registered locker, which closes its info-file handle.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// 特定のフォルダのオーナー情報を取得する。
        /// </summary>
        /// <param name="i_folderPath">オーナー情報を取得する対象のフォルダのパス。</param>
        /// <returns>オーナー情報。</returns>
        public static CDtAutoExecutionFolderOwnerInfo GetOwnerInfo(string i_folderPath)
        {
            // This static method needs no registration; it reads the folder's info file directly.
            return CDtAutoExecutionFolderLocker.GetOwnerInfo(i_folderPath);
        }

        /// <summary>
        /// チェック対象が監視対象フォルダにできるかチェックする。
        /// </summary>
        /// <returns>監視対象フォルダにできるなら真、そうでないなら偽</returns>
        public static bool CanLock(string i_folderPath)
        {
            // This static method also needs no registration and probes the folder directly.
            return CDtAutoExecutionFolderLocker.CanLock(i_folderPath);
        }

        /// <summary>
        /// ロック対象フォルダ一覧を取得する。
        /// </summary>
        /// <returns>ロック対象フォルダの一覧。</returns>
        public IEnumerable<string> GetPathList()
        {
            ThrowIfDisposed();
            // The Select is deferred over the live list, so the sequence reflects the
            // registrations present when it is enumerated, not when this method was called.
            return this.m_lockList.Select(a => a.FolderPath);
        }

        /// <summary>
        /// ロック対象となっているフォルダかどうか。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス。</param>
        /// <returns>ロック対象となっているフォルダかどうか。</returns>
        public bool Contains(string i_folderPath)
        {
            // This does not call ThrowIfDisposed, unlike the other instance methods.
            return getLocker(i_folderPath) != null;
        }

        /// <summary>
        /// ロック対象とする。
        /// </summary>
        /// <param name="i_folderPath">ロック対象フォルダのパス。</param>
        public void Regist(string i_folderPath)
        {
            ThrowIfDisposed();
            // Paths are compared ignoring case, so registering "C:\Data" after "c:\data" is
            // treated as a duplicate and rejected.
            if (getLocker(i_folderPath) != null)
            {
                throw new ArgumentException("folder already registed.", "i_folderPath");
            }
            // Registering does not lock; the new locker starts with no open handle until Lock is
            // called.
            this.m_lockList.Add(new CDtAutoExecutionFolderLocker(i_folderPath));
        }

        /// <summary>
        /// ロック対象から外す。
        /// </summary>
        /// <param name="i_folderPath">ロック対象から外すフォルダのパス。</param>
        public void Unregist(string i_folderPath)
        {
            ThrowIfDisposed();
            CDtAutoExecutionFolderLocker locker = getLocker(i_folderPath);
            if (locker == null)
            {
                throw new ArgumentException("folder unregisted.", "i_folderPath");
            }
            // The handle is closed before the entry is removed, so no registered-but-forgotten
            // handle keeps the folder blocked.
            if (locker.IsLocked)
            {
                locker.Unlock();
            }
            this.m_lockList.Remove(locker);
            // The locker is disposed after removal, so the same instance cannot be reused;
            // registering the path again creates a fresh locker.
            locker.Dispose();
        }

        /// <summary>
        /// ロックされているかどうか。
        /// </summary>
        /// <param name="i_folderPath">ロック判断対象のフォルダのパス。</param>
        /// <returns>ロックされているか。あるいは、ロック対象なのか。</returns>
        public bool IsLocked(string i_folderPath)
        {
            ThrowIfDisposed();
            CDtAutoExecutionFolderLocker locker = getLocker(i_folderPath);
            if (locker == null)
            {
                throw new ArgumentException("folder unregisted.", "i_folderPath");
            }

            // The on-disk check runs only when this process believes it holds the lock; an
            // unlocked entry simply returns false.
            if (locker.IsLocked)
            {
                bool isOwner = false;
                try
                {
                    // GetOwnerInfo yields Myself only when the file's machine and user names match
                    // this session. A missing file (None), another owner (Others) or a null result
                    // all count as not owned.
                    isOwner = (CDtAutoExecutionFolderLockManager.GetOwnerInfo(i_folderPath)?.Owner == DtAutoExecutionFolderOwner.Myself);
                }
                catch (CDtAutoExecutionFolderAccessException) 
                {
                    // 排他できない時はオーナーではない。
                    isOwner = false;
                }
                catch (System.IO.DirectoryNotFoundException) 
                {
                    // 排他できない時はオーナーではない。
                    isOwner = false;
                }

                // Dropping the handle here makes the result false, and later Lock calls will try
                // to take the folder again.
                if (!isOwner)
                {
                    // 外部（別のインスタンスやほかの端末）でロックされた場合は対象外にする。
                    locker.Unlock();
                }
            }
            // This reports the state after the ownership check, so a stale lock reads as false
            // even though it was held on entry.
            return locker.IsLocked;
        }

        /// <summary>
        /// ロックする。
        /// </summary>
        /// <param name="i_folderPath">ロック対象のフォルダ。</param>
        public void Lock(string i_folderPath)
        {
            ThrowIfDisposed();
            CDtAutoExecutionFolderLocker locker = getLocker(i_folderPath);
            if (locker == null)
            {
                throw new ArgumentException("folder unregisted.", "i_folderPath");
            }

            // Locking twice is an error instead of a no-op. Callers such as the folder manager
            // check IsLocked first.
            if (locker.IsLocked)
            {
                throw new ArgumentException("folder already locked.", "i_folderPath");
            }

            // On contention the locker throws CDtAutoExecutionFolderAlreadyLockedException, and
            // the folder stays registered but unlocked.
            locker.Lock();
        }

        /// <summary>
        /// ロックを解除する。
        /// </summary>
        /// <param name="i_folderPath">ロックを解除するフォルダのパス。</param>
        public void Unlock(string i_folderPath)
        {
            ThrowIfDisposed();
            CDtAutoExecutionFolderLocker locker = getLocker(i_folderPath);
            if (locker == null)
            {
                throw new ArgumentException("folder unregisted.", "i_folderPath");
            }

            // Unlocking a folder that is not locked is an error, which mirrors the rule in Lock.
            if (!locker.IsLocked)
            {
                throw new ArgumentException("folder not locked.", "i_folderPath");
            }

            locker.Unlock();
        }

        /// <summary>
        /// オーナー情報を解除する。
        /// </summary>
        /// <param name="i_folderPath">オーナー情報を解除するフォルダのパス。</param>
        public void ReleaseOwner(string i_folderPath)
        {
            // This works on paths that were never registered, as long as the manager itself is not
            // disposed.
            ThrowIfDisposed();

            // 登録の有無にかかわらず、新しいロックを作成してオーナー解除を行う。
            using (CDtAutoExecutionFolderLocker locker = new CDtAutoExecutionFolderLocker(i_folderPath))
            {
                // The temporary locker deletes the info file only if it names this machine and
                // user, and it swallows access and I/O errors.
                locker.ReleaseOwner();
            }

            // Unregistering afterwards closes any handle this process still had on the folder and
            // removes the entry.
            if(getLocker(i_folderPath) != null)
            {
                Unregist(i_folderPath);
            }
        }

        /// <summary>
        /// 指定されたフォルダパスのロック情報を取得する。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス。</param>
        /// <returns>ロック情報。登録されていない場合はnull。</returns>
        private CDtAutoExecutionFolderLocker getLocker(string i_folderPath)
        {
            // The first match wins. Regist refuses duplicates, so there is at most one match per
            // case-insensitive path.
            return m_lockList.FirstOrDefault(a =>
            {
                return i_folderPath.Equals(a.FolderPath, StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>
        /// 破棄処理済みか判定し、もし破棄処理済みならObjectDisposedExceptionを投げる。
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (this._disposed)
            {
                throw new ObjectDisposedException(typeof(CDtAutoExecutionFolderLocker).ToString());
            }
        }

        /// <summary>
        /// 呼び出し側が明示的に解放処理を要求した場合のクラスの解放処理。
        /// </summary>
        /// <param name="i_disposing">解放処理か否か</param>
        private void Dispose(bool i_disposing)
        {
            // A second Dispose call does nothing because of this flag.
            if (!this._disposed)
            {
                if (i_disposing)
                {
                    // The list is cleared and set to null only when it held entries; an empty list
                    // is left in place.
                    if (m_lockList?.Count > 0)
                    {
                        foreach (var item in m_lockList)
                        {
                            item?.Dispose();
                        }
                        m_lockList.Clear();
                        m_lockList = null;
                    }
                }
                // The flag is set even on the finalizer-style path where i_disposing is false, in
                // which case the lockers are left untouched.
                this._disposed = true;
            }
        }
    }
}
