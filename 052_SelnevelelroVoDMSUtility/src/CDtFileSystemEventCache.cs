/*
 * Holds the pending file system events gathered for one item during the caching window, with the
 * time of its last update. CDtFileSystemManager creates one cache per event name and calls
 * SetFileSystemEventList for each later event. Each such call moves UpdateTime forward, so the
 * entry times out only after the item goes quiet. Events added through SetFileSystemEventList
 * never repeat a change type already in the list, so bursts of repeated changes collapse.
 * CDtFileSystemEventFilter later reads Path and FileSystemEventList to decide what to notify.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.DMS.Utility
{
    /// <summary>
    /// Class represents the file system cached event. (アイテムリスト表示システムが動作するときにのみ使用）
    /// 　Path単位で、ファイルシステムの変更操作情報のキャッシュが入ります。
    /// </summary>
    public class CDtFileSystemEventCache
    {
        #region ******************************* フィールド *******************************
        /// <summary>更新時間</summary>
        private DateTime m_updateTime;

        /// <summary>ファイルシステムの変更操作情報リスト</summary>
        private IList<CDtFileSystemEventArgs> m_fileSysmteEventList;

        /// <summary>ファイルシステムの変更対象のパス</summary>
        private string m_path;
        #endregion ******************************* フィールド *******************************
       
        #region ******************************* プロパティ *******************************
        /// <summary>
        /// 更新時間
        /// </summary>
        public DateTime UpdateTime
        {
            get { return this.m_updateTime; }
        }

        /// <summary>
        /// FileSystemEvent List
        /// </summary>
        public IList<CDtFileSystemEventArgs> FileSystemEventList
        {
            get { return this.m_fileSysmteEventList; }
        }

        /// <summary>
        /// パス
        /// </summary>
        public string Path
        {
            get
            {
                return this.m_path;
            }
        }
        #endregion ******************************* プロパティ *******************************

        #region ******************************* コンストラクタ *******************************
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_fileSystemEvent">FileSystemEvent</param>
        /// <param name="i_path">変更対象のパス</param>
        public CDtFileSystemEventCache(CDtFileSystemEventArgs i_fileSystemEvent,string i_path)
            : this()
        {
            // The first event goes in without the duplicate check; the parameterless constructor
            // has already set UpdateTime and created the empty list.
            this.m_fileSysmteEventList.Add(i_fileSystemEvent);
            this.m_path = i_path;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileSystemEventCache()
        {
            // UpdateTime starts at construction, so a new cache begins its timeout window
            // immediately.
            this.m_updateTime = DateTime.Now;
            this.m_fileSysmteEventList = new Collection<CDtFileSystemEventArgs>();
        } 
        #endregion

        #region ******************************* パブリック メソッド *******************************
        /// <summary>
        /// 更新時間を更新し、同じ変更操作のイベントがなければリストに追加します。
        /// </summary>
        /// <param name="i_fileSystemEventArgs">追加するイベント</param>
        public void SetFileSystemEventList(CDtFileSystemEventArgs i_fileSystemEventArgs)
        {
            // The timestamp is refreshed before any check, so even a null or duplicate event
            // restarts the timeout.
            this.m_updateTime = DateTime.Now;
            if (this.FileSystemEventList == null || i_fileSystemEventArgs == null)
            {
                // Sweepedで呼ばれた場合に発生する。
                return;
            }

            // Only the first event of each change type is kept. Example: Created, Changed,
            // Changed, Deleted arriving in that order leave Created, Changed, Deleted.
            if (!this.IsTargetChangeType(i_fileSystemEventArgs.ChangeType))
            {
                this.m_fileSysmteEventList.Add(i_fileSystemEventArgs);
            }
        }
        #endregion ******************************* パブリック メソッド *******************************

        /// <summary>
        /// 変更操作の対象に同じイベントのチェックを行います。
        /// </summary>
        /// <param name="i_watcherChangeType">イベントの変更操作</param>
        /// <returns>同じイベントあり、TRUEを返す。</returns>
        private bool IsTargetChangeType(System.IO.WatcherChangeTypes i_watcherChangeType)
        {
            bool result = false;
            // Change types are compared by exact equality, not as flags, so a combined value
            // counts as a type of its own.
            foreach (CDtFileSystemEventArgs targetEvent in this.FileSystemEventList)
            {
                if (i_watcherChangeType == targetEvent.ChangeType)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
