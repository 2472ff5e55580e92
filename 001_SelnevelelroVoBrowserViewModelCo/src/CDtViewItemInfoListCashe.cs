/*
 * Keeps four item caches (added subfolders, added files, removed subfolders, removed files) plus a
 * count of completed syncs. The internal properties hand out the collections themselves, while the
 * public read-only properties copy them under m_lockObject and return snapshots. The count
 * properties subtract removals from additions. UpdateSyncCompleted empties all four caches and
 * bumps the sync count, and ClearFileInfosCache empties only the two file caches under the lock,
 * with start and end logging.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// elroVo Viewの更新を行うためのキャッシュの情報を保持するクラスです。
    /// </summary>
    public class CDtViewItemInfoListCashe
    {
        /// <summary>
        /// 同期完了カウント
        /// </summary>
        private volatile int m_observableCollectionSyncCount;

        /// <summary>
        /// 追加されたサブフォルダのキャッシュコレクション
        /// </summary>
        private volatile Collection<IDtViewItemInfo> m_addedSubFolderInfosCache;

        /// <summary>
        /// 追加されたファイルのキャッシュコレクション
        /// </summary>
        private volatile Collection<IDtViewItemInfo> m_addedFileInfosCache;

        /// <summary>
        /// 削除されたサブフォルダのキャッシュコレクション
        /// </summary>
        private volatile Collection<IDtViewItemInfo> m_removedSubFolderInfosCache;

        /// <summary>
        /// 削除されたファイルのキャッシュコレクション
        /// </summary>
        private volatile Collection<IDtViewItemInfo> m_removedFileInfosCache;

        // キャッシュへの同時アクセスを保護の為のオブジェクト
        private object m_lockObject;

        #region プロパティ

        /// <summary>
        /// 同期完了カウント
        /// </summary>
        public int ObservableCollectionSyncCount
        {
            get
            {
                return m_observableCollectionSyncCount;
            }

            set
            {
                // Assigning here replaces the value that UpdateSyncCompleted increments, so the
                // count can be reset or jumped by callers.
                m_observableCollectionSyncCount = value;
            }
        }

        /// <summary>
        /// 追加されたサブフォルダのキャッシュコレクション
        /// </summary>
        internal Collection<IDtViewItemInfo> AddedSubFolderInfosCache
        {
            get
            {
                // Returns the live collection rather than a copy, so items added or removed
                // through it show up in every later snapshot and count.
                return m_addedSubFolderInfosCache;
            }
        }

        /// <summary>
        /// 追加されたファイルのキャッシュコレクション
        /// </summary>
        internal Collection<IDtViewItemInfo> AddedFileInfosCache
        {
            get
            {
                return m_addedFileInfosCache;
            }
        }

        /// <summary>
        /// 削除されたサブフォルダのキャッシュコレクション
        /// </summary>
        internal Collection<IDtViewItemInfo> RemovedSubFolderInfosCache
        {
            get
            {
                return m_removedSubFolderInfosCache;
            }
        }

        /// <summary>
        /// 削除されたファイルのキャッシュコレクション
        /// </summary>
        internal Collection<IDtViewItemInfo> RemovedFileInfosCache
        {
            get
            {
                return m_removedFileInfosCache;
            }
        }

        /// <summary>
        /// 追加されたサブフォルダのキャッシュコレクションのRead-only
        /// コレクションを取得します。
        /// </summary>
        public ReadOnlyCollection<IDtViewItemInfo>
            AddedSubFolderInfosCacheReadOnlyCollection
        {
            get
            {
                // ロックの取得
                lock (m_lockObject)
                {
                    // Copying under the lock gives the caller a list that later additions or Clear
                    // calls on the cache cannot change; wrapping the live collection would reflect
                    // them.
                    Collection<IDtViewItemInfo> dtViewItemInfoCollection =
                        new Collection<IDtViewItemInfo>();

                    // コレクションをコピー
                    foreach (IDtViewItemInfo dtViewItemInfo in m_addedSubFolderInfosCache)
                    {
                        dtViewItemInfoCollection.Add(dtViewItemInfo);
                    }

                    // コピーからReadOnlyコレクションを作成
                    return new ReadOnlyCollection<IDtViewItemInfo>(
                        dtViewItemInfoCollection);
                }
            }
        }

        /// <summary>
        /// 削除されたサブフォルダのキャッシュコレクションのRead-onlyコレク
        /// ションを取得します。
        /// </summary>
        public ReadOnlyCollection<IDtViewItemInfo>
            RemovedSubFolderInfosCacheReadOnlyCollection
        {
            get
            {
                // ロックの取得
                lock (m_lockObject)
                {
                    // Same snapshot approach as the added-subfolder property, reading the
                    // removed-subfolder cache instead.
                    Collection<IDtViewItemInfo> dtViewItemInfoCollection =
                        new Collection<IDtViewItemInfo>();

                    // コレクションをコピー
                    foreach (IDtViewItemInfo dtViewItemInfo in m_removedSubFolderInfosCache)
                    {
                        dtViewItemInfoCollection.Add(dtViewItemInfo);
                    }

                    // コピーからReadOnlyコレクションを作成
                    return new ReadOnlyCollection<IDtViewItemInfo>(
                        dtViewItemInfoCollection);
                }
            }
        }

        /// <summary>
        /// 追加されたサブフォルダと
        /// ファイルのキャッシュコレクションのRead-onlyコレクション
        /// を取得します。
        /// </summary>
        public ReadOnlyCollection<IDtViewItemInfo>
            AddedSubFolderFileInfosCacheReadOnlyCollection
        {
            get
            {
                // ロックの取得
                lock (m_lockObject)
                {
                    // Subfolders are copied before files, so every added subfolder precedes every
                    // added file: 2 subfolders and 3 files give subfolders at indexes 0–1 and
                    // files at 2–4.
                    Collection<IDtViewItemInfo> dtViewItemInfoCollection
                        = new Collection<IDtViewItemInfo>();

                    // サブフォルダのコレクションをコピー
                    foreach (IDtViewItemInfo dtViewItemInfo in m_addedSubFolderInfosCache)
                    {
                        dtViewItemInfoCollection.Add(dtViewItemInfo);
                    }

                    // ファイルのコレクションをコピー
                    foreach (IDtViewItemInfo dtViewItemInfo in m_addedFileInfosCache)
                    {
                        dtViewItemInfoCollection.Add(dtViewItemInfo);
                    }

                    // コピーからReadOnlyコレクションを作成
                    return new ReadOnlyCollection<IDtViewItemInfo>(
                        dtViewItemInfoCollection);
                }
            }
        }

        /// <summary>
        /// 削除されたサブフォルダとファイルのキャッシュコレクション
        /// のRead-onlyコレクションを取得します。
        /// </summary>
        public ReadOnlyCollection<IDtViewItemInfo>
            RemovedSubFolderFileInfosCacheReadOnlyCollection
        {
            get
            {
                // ロックの取得
                lock (m_lockObject)
                {
                    // Removed subfolders come first, then removed files, in one combined snapshot
                    // built under the lock.
                    Collection<IDtViewItemInfo> dtViewItemInfoCollection
                        = new Collection<IDtViewItemInfo>();

                    // サブフォルダのコレクションをコピー
                    foreach (IDtViewItemInfo dtViewItemInfo in m_removedSubFolderInfosCache)
                    {
                        dtViewItemInfoCollection.Add(dtViewItemInfo);
                    }

                    // ファイルのコレクションをコピー
                    foreach (IDtViewItemInfo dtViewItemInfo in m_removedFileInfosCache)
                    {
                        dtViewItemInfoCollection.Add(dtViewItemInfo);
                    }

                    // コピーからReadOnlyコレクションを作成
                    return new ReadOnlyCollection<IDtViewItemInfo>(
                        dtViewItemInfoCollection);
                }
            }
        }

        /// <summary>
        /// キャッシュに溜まっている追加/削除の同時通知合計件数の取得
        /// </summary>
        public int AddedRemovedSubFolderInfosCacheCount
        {
            get
            {
                // Both counts are read under the same lock so they describe one state of the
                // caches rather than two states separated by a change between the reads.
                lock (m_lockObject)
                {
                    // サブフォルダの追加/削除通知キャッシュ合計件数
                    int addCount =
                        m_addedSubFolderInfosCache.Count;

                    int removeCount =
                        m_removedSubFolderInfosCache.Count;

                    // The result is additions minus removals, not their sum: 5 added and 2 removed
                    // subfolders give 3, and more removals than additions give a negative number.
                    return addCount - removeCount;
                }
            }
        }

        /// <summary>
        /// キャッシュに溜まっている追加/削除の同時通知合計件数の取得
        /// </summary>
        public int AddedRemovedSubFolderFileInfosCacheCount
        {
            get
            {
                lock (m_lockObject)
                {
                    // フォルダ+ファイルの追加/削除通知キャッシュ合計件数
                    int addCount =
                        m_addedSubFolderInfosCache.Count +
                        m_addedFileInfosCache.Count;

                    int removeCount =
                        m_removedSubFolderInfosCache.Count +
                        m_removedFileInfosCache.Count;

                    // Files and subfolders are pooled before subtracting: 2 added folders plus 3
                    // added files against 1 removed folder and 0 removed files gives 5 − 1 = 4.
                    return addCount - removeCount;
                }
            }
        }
        #endregion

        /// <summary>
        /// CDtViewItemInfoListCasheクラスの新しいインスタンスを
        /// 初期化します。
        /// </summary>
        public CDtViewItemInfoListCashe()
        {
            // All four collections and the lock object are created here and never reassigned, so
            // the getters and Clear calls never see a null field.
            m_observableCollectionSyncCount = 0;
            m_addedSubFolderInfosCache = new Collection<IDtViewItemInfo>();
            m_addedFileInfosCache = new Collection<IDtViewItemInfo>();
            m_removedSubFolderInfosCache = new Collection<IDtViewItemInfo>();
            m_removedFileInfosCache = new Collection<IDtViewItemInfo>();
            m_lockObject = new object();
        }

        /// <summary>
        /// 追加/削除の状態をクリアし、同期完了カウントをインクリメント
        /// します。
        /// </summary>
        public void UpdateSyncCompleted()
        {
            // カウントをインクリメント
            ++m_observableCollectionSyncCount;

            // 追加された状態をクリアします。
            m_addedSubFolderInfosCache.Clear();
            m_addedFileInfosCache.Clear();

            // 削除された状態をクリアします
            m_removedSubFolderInfosCache.Clear();
            // Afterwards all four caches are empty, so every snapshot is empty and both count
            // properties return 0 until new items arrive, while ObservableCollectionSyncCount has
            // grown by one.
            m_removedFileInfosCache.Clear();
        }

        /// <summary>
        /// ファイル情報のキャッシュをクリアします
        /// </summary>
        public void ClearFileInfosCache()
        {
            try
            {
                // The logged name is built by reflection from the declaring type and method,
                // giving "CDtViewItemInfoListCashe.ClearFileInfosCache", and the same string is
                // used for the end entry.
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name);

                // ロックの取得
                lock (m_lockObject)
                {
                    // 追加と削除の状態をクリアします
                    m_addedFileInfosCache.Clear();
                    // Only the file caches are cleared; subfolder entries remain, so
                    // AddedRemovedSubFolderInfosCacheCount is unchanged and
                    // AddedRemovedSubFolderFileInfosCacheCount then equals it.
                    m_removedFileInfosCache.Clear();
                }
            }
            finally
            {
                // Written in finally so the end entry is logged even when taking the lock or
                // clearing throws.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
