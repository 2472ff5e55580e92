/*
 * Collects file system events per item name and holds them until the item has been quiet for the
 * configured cache time. Then it releases them through CDtFileSystemEventFilter. A caller passes
 * each incoming event to SetChacheEventList. A consumer calls GetFilterCacheEventList to take the
 * timed-out entries, already filtered, and GetLastInCacheTime to learn how long to wait before the
 * next call. All dictionary access happens under m_lockObj, which lets producer and consumer run
 * on different threads. When too many items time out at once, the result is replaced by one event
 * for the whole watched folder, and the call may block while the flood continues.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using System.IO;
using System.Threading;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Class represents the setting of the FileSystemEvent. (アイテムリスト表示システムが動作するときにのみ使用）
    /// </summary>
    public class CDtFileSystemManager
    {
        #region ******************************* ロガー *******************************
        /// <summary>ロガー</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.FSE");
        #endregion ******************************* ロガー *******************************

        #region ******************************* フィールド *******************************
        /// <summary>ファイルシステムイベント抑制設定</summary>
        private CDtFileSystemEventSettingData m_settingData;

        /// <summary>キャッシュされたファイルシステムイベント</summary>
        private Dictionary<string, CDtFileSystemEventCache> m_cacheEventList;

        /// <summary>ファイルシステムイベントの抑制のフィルタ</summary>
        private CDtFileSystemEventFilter m_filter;

        /// <summary>コレクション等のlock用オブジェクト</summary>
        private object m_lockObj = new object();

        /// <summary>監視対象のパス名(CabinetID)</summary>
        private string m_directoryPath;
        #endregion ******************************* フィールド *******************************

        #region ******************************* コンストラクタ *******************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileSystemManager()
        {
            this.m_cacheEventList = new Dictionary<string, CDtFileSystemEventCache>();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_notifyFilters">ファイルシステムとフォルダ監視対象の変更種別</param>
        /// <param name="i_eventSettingData">ファイルシステムイベント抑制設定ファイルに記載されている設定情報</param>
        /// <param name="i_directoryPath">イベント通知のパス</param>
        public CDtFileSystemManager(NotifyFilters i_notifyFilters, CDtFileSystemEventSettingData i_eventSettingData, string i_directoryPath)
            : this()
        {
            if (i_eventSettingData != null)
            {
                this.m_settingData = i_eventSettingData;
            }
            else
            {
                // Without settings the defaults apply: 100 ms cache time, no queue threshold, no
                // wait and no rules.
                this.m_settingData = new CDtFileSystemEventSettingData();
            }
            // The filter takes the settings' current rule list, so the settings must be fully
            // loaded before this constructor runs.
            this.m_filter = new CDtFileSystemEventFilter(i_notifyFilters, this.m_settingData.FilterRules);

            if (!string.IsNullOrEmpty(i_directoryPath))
            {
                // In this class the converted value is used only as the directory of the single
                // event that replaces an oversized result.
                this.m_directoryPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_directoryPath);
            }
            else
            {
                this.m_directoryPath = string.Empty;
            }
        } 
        #endregion ******************************* コンストラクタ *******************************

        #region ******************************* プロパティ *******************************
        /// <summary>
        /// キャッシュされたファイルシステムイベントがある場合、TRUE
        /// </summary>
        public bool HasCacheEvetntList
        {
            get
            {
                lock (this.m_lockObj)
                {
                    if (this.m_cacheEventList.Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// キャッシュされたファイルシステムイベント数。
        /// </summary>
        public int CacheEvetntCount
        {
            get
            {
                lock (this.m_lockObj)
                {
                    return this.m_cacheEventList.Count;
                }
            }
        }
        #endregion ******************************* プロパティ *******************************

        #region ******************************* パブリック メソッド *******************************
        /// <summary>
        /// キャッシュ契機の算出
        /// </summary>
        /// <returns>イベントキャッシュのタイムアウトが早いものから差っ引いたキャッシュ契機(ms)</returns>
        public int GetLastInCacheTime()
        {
            DateTime now = DateTime.Now;
            // firstTime starts at the current time, so with an empty cache the elapsed time is
            // about zero and the full cache time is returned.
            DateTime firstTime = DateTime.Now;
            int interval = 0;

            // 最も時間の経っているキャッシュを探す(キャッシュ契機)
            lock (this.m_lockObj)
            {
                foreach (KeyValuePair<string, CDtFileSystemEventCache> info in this.m_cacheEventList)
                {
                    if (firstTime > info.Value.UpdateTime)
                    {
                        firstTime = info.Value.UpdateTime;
                    }
                }
            }
            // キャッシュ契機からの経過時間
            int elapsedTime = (int)now.Subtract(firstTime).TotalMilliseconds;
            // タイムアウトしているものも算出に入っている。
            interval = this.m_settingData.EventCacheTime - elapsedTime;

            // Example with a 100 ms cache time: an oldest entry updated 30 ms ago gives 70. One
            // updated 150 ms ago gives -50, which is already overdue, so the full 100 is returned
            // instead.
            if (interval < 0)
            {
                interval = this.m_settingData.EventCacheTime;
            }
            return interval;
        }

        /// <summary>
        /// FileSystemChangedEvent情報をキャッシュに保管する処理
        /// </summary>
        /// <param name="i_fileSystemEventArgs">FileSystemChangedEvent</param>
        public void SetChacheEventList(CDtFileSystemEventArgs i_fileSystemEventArgs)
        {
            if (i_fileSystemEventArgs == null)
            {
                // dir作成だけの動作だと発生
                return;
            }
            lock (this.m_lockObj)
            {
                // Entries are keyed by the event's Name. A later event with the same Name joins
                // the existing cache and restarts its timeout. The cache keeps the LocalPath of
                // the first event as its Path, and the filter checks that path on disk.
                if (this.m_cacheEventList != null)
                {
                    // キャッシュに通知すべき変更対象を埋め込む
                    if (this.m_cacheEventList.ContainsKey(i_fileSystemEventArgs.Name))
                    {
                        // 同一のファイルシステム変更がキャッシュされた場合は、キャッシュをアップデートして終了する（タイムアウトリセットとファイルシステム変更操作の情報をキャッシュ）。
                        this.m_cacheEventList[i_fileSystemEventArgs.Name].SetFileSystemEventList(i_fileSystemEventArgs);
                    }
                    else
                    {
                        // ファイルシステムの変更発生時に、キャッシュを作る。
                        this.m_cacheEventList.Add(i_fileSystemEventArgs.Name, new CDtFileSystemEventCache(i_fileSystemEventArgs, i_fileSystemEventArgs.LocalPath));
                    }
                }
            }
        }

        /// <summary>キャッシュされたFilterされたファイルシステム変更操作情報を取得する</summary>
        /// <returns>キャッシュされたファイルシステム変更操作情報</returns>
        public IList<CDtFileSystemEventCache> GetFilterCacheEventList()
        {
            // タイムアウトしているキャッシュを取得します
            IList<string> targetInfo = new Collection<string>();
            IList<CDtFileSystemEventCache> filterdChacheEventList = new Collection<CDtFileSystemEventCache>();

            // One timestamp is used for every entry, so all entries are judged at the same
            // instant.
            DateTime now = DateTime.Now;

            lock (this.m_lockObj)
            {
                foreach (KeyValuePair<string, CDtFileSystemEventCache> info in this.m_cacheEventList)
                {
                    // タイムアウト時間との比較用です。
                    TimeSpan span = now.Subtract(info.Value.UpdateTime);
                    // An entry is released only when more than EventCacheTime has passed since its
                    // last update; an entry still receiving events stays cached.
                    if (span.TotalMilliseconds > this.m_settingData.EventCacheTime)
                    {
                        s_logger.LogComment(CIwLogger.LogLevel.Debug, "Event Cache timeout. CacheTime={0}, PassTime={1}", this.m_settingData.EventCacheTime, span.TotalMilliseconds);

                        // キャッシュされたファイルシステム変更操作情報からタイムアウトした情報を抽出する
                        targetInfo.Add(info.Key);

                        // キャッシュの参照とフィルタリングパス内のイベント数判断処理
                        CDtFileSystemEventCache targetChache = this.m_filter.FilterFileSystemEvent(info.Value);
                        // Filtering, including its disk checks, runs inside the lock, so
                        // SetChacheEventList waits until it finishes. A cache whose events were
                        // all filtered out is still added with an empty list and counts toward the
                        // queue threshold.
                        filterdChacheEventList.Add(targetChache);
                    }
                }

                // キャッシュされた通知イベントからタイムアウトしたキャッシュを削除する
                foreach (string item in targetInfo)
                {
                    // Keys are removed after the loop because a Dictionary cannot be changed while
                    // it is being enumerated.
                    this.m_cacheEventList.Remove(item);
                }
            }

            // 設定値によって、処理を実施する
            filterdChacheEventList = this.GetCacheEventListSettingData(filterdChacheEventList);

            return filterdChacheEventList;
        }

        /// <summary>
        /// 設定値によって、取得したキャッシュイベントリストを修正する
        /// </summary>
        /// <param name="i_eventCacheList">デフォルトのキャッシュイベントリスト</param>
        /// <returns>返却用のキャッシュイベントリスト</returns>
        private IList<CDtFileSystemEventCache> GetCacheEventListSettingData(IList<CDtFileSystemEventCache> i_eventCacheList)
        {
            IList<CDtFileSystemEventCache> retCacheEventList = i_eventCacheList;

            // 閾値を越えたら、キャッシュイベントにダミーイベントを埋め込んで戻す
            // このダミーイベントは、強制的にリロードを促す情報になるため、Move/Typeなどは入れない。
            if ((this.m_settingData.EventQueueSize != CDtFileSystemEventSettingData.EVENT_QUEUE_SIZE_NO_USE)
                && (this.m_settingData.EventQueueSize <= retCacheEventList.Count))
            {
                // Example: with queue size 10 and 12 timed-out caches, 12 >= 10, so the twelve are
                // discarded in favour of one event.
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "GetFilterCacheEventList() result list count = {0}.Over Notify Threshold[{1}].", retCacheEventList.Count, this.m_settingData.EventQueueSize);
                // The replacement event has change type All, the watched folder's converted path
                // as its directory, and empty names, and the cache itself has an empty Path.
                CDtFileSystemEventCache retCacheData
                    = new CDtFileSystemEventCache(new CDtFileSystemEventArgs(WatcherChangeTypes.All, m_directoryPath, string.Empty, string.Empty, string.Empty), string.Empty);

                // 通知待ちの処理も設定されていたら。
                if (this.m_settingData.EventWaitTime != CDtFileSystemEventSettingData.EVENT_WAIT_TIME_NO_USE)
                {
                    // 指定時間待ち、再度、キャッシュを判定する
                    do
                    {
                        // Each round empties the cache, sleeps EventWaitTime, and repeats while at
                        // least EventQueueSize new items arrived during the sleep. The calling
                        // thread is blocked for that whole period.
                        this.ClearCacheEventList();
                        Thread.Sleep(this.m_settingData.EventWaitTime);
                    } while (this.m_settingData.EventQueueSize <= this.CacheEvetntCount);
                }
                //データ件数オーバー対策と待機時間にイベントが通知された場合の対処です。
                retCacheEventList.Clear();
                retCacheEventList.Add(retCacheData);
                // Events cached after the threshold check are discarded as well; the single
                // returned event stands for them.
                this.ClearCacheEventList();
            }
            else
            {
                // 閾値判定終了
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "GetFilterCacheEventList() result list count = {0}", retCacheEventList.Count);
            }
            return retCacheEventList;
        }

        /// <summary>
        /// キャッシュされたファイルシステムイベントのコレクションのクリア
        /// </summary>
        public void ClearCacheEventList()
        {
            lock (this.m_lockObj)
            {
                if (this.m_cacheEventList != null)
                {
                    this.m_cacheEventList.Clear();
                }
            }
        } 
        #endregion ******************************* パブリック メソッド *******************************
    }
}
