/*
 * Carries one extended-info request between a caller and a worker, and lets the caller wait for
 * the answer. The caller builds it from either a file-info IPC argument or a crawl-settings IPC
 * argument. The worker fills ExtendedInfo and calls Notify, while GetResult blocks on a
 * ManualResetEvent until that happens. Compare tells whether two records describe the same file
 * state by timestamps and size, and Dispose releases the event.
 */
using System.Threading;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using System.Text;
using System;

namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    /// <summary>
    /// 拡張情報を返却するためのクラス
    /// </summary>
    public class CDtExtendedInfoContainer : IDisposable
    {
        #region インスタンス変数

        /// <summary>
        /// 同期用シグナル
        /// </summary>
        private ManualResetEvent m_mre = new ManualResetEvent(false);

        #endregion インスタンス変数

        #region メソッド

        #region public メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="arg">引数</param>
        /// <param name="i_isFirstPriority">優先度が高いかどうか</param>
        public CDtExtendedInfoContainer(CDtIpcExtendedInfoArgument arg, bool i_isFirstPriority)
        {
            // A null argument is rejected before any property is copied.
            if (arg == null)
            {
                throw new ArgumentNullException("arg");
            }

            Path = arg.Path;
            Extension = arg.Extension;
            Created = arg.Created;
            Modified = arg.Modified;
            FileSize = arg.FileSize;
            IsFirstPriority = i_isFirstPriority;
            // CompareObject is set to the path only in this constructor; the crawl constructor
            // leaves it null.
            CompareObject = Path;
        }

        // ElroVo02218↓
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="arg">引数</param>
        /// <param name="i_isFirstPriority">優先度が高いかどうか</param>
        public CDtExtendedInfoContainer(CDtIpcCrawlSettingInfoArgument arg, bool i_isFirstPriority)
        {
            if (arg == null)
            {
                throw new ArgumentNullException("arg");
            }

            // The crawl form leaves Extension null and Created, Modified and FileSize at 0, so
            // Compare treats any two such containers as equal.
            Path = arg.LibraryPath;
            CrawlTargetList = arg.CrawlTargetList;
            NonCrawlTargetList = arg.NonCrawlTargetList;
            IsFirstPriority = i_isFirstPriority;
        }
        // ElroVo02218↑

        /// <summary>
        /// 通知する
        /// </summary>
        public void Notify()
        {
            // A ManualResetEvent stays signaled after Set, so every GetResult call, current or
            // later, returns at once; nothing here resets it.
            m_mre.Set();
        }

        /// <summary>
        /// 結果を取得する
        /// </summary>
        public CDtExtendedInfo GetResult()
        {
            // Blocks with no timeout until Notify is called. Call it before Dispose, which sets
            // m_mre to null.
            m_mre.WaitOne();
            // Returns whatever the worker stored, which may be null.
            return ExtendedInfo;
        }

        #endregion public メソッド

        #endregion メソッド

        #region プロパティ

        /// <summary>
        /// 中断しているかどうか
        /// </summary>
        public bool IsStop
        {
            get;
            set;
        }

        /// <summary>
        /// 優先度が高いかどうか
        /// </summary>
        public bool IsFirstPriority
        {
            get;
            set;
        }

        /// <summary>
        /// 比較用オブジェクト
        /// </summary>
        public object CompareObject
        {
            get;
            set;
        }

        /// <summary>
        /// パス
        /// </summary>
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// 拡張子
        /// </summary>
        public string Extension
        {
            get;
            set;
        }

        /// <summary>
        /// 作成日時
        /// </summary>
        public Int64 Created
        {
            get;
            set;
        }

        /// <summary>
        /// 更新日時
        /// </summary>
        public Int64 Modified
        {
            get;
            set;
        }

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        public Int64 FileSize
        {
            get;
            set;
        }

        /// <summary>
        /// 拡張情報
        /// </summary>
        public CDtExtendedInfo ExtendedInfo
        {
            get;
            set;
        }

        // ElroVo02218↓
        internal string[] CrawlTargetList
        {
            get;
            set;
        }

        internal string[] NonCrawlTargetList
        {
            get;
            set;
        }
        // ElroVo02218↑

        /// <summary>
        /// サムネイル情報をキャッシュするかどうか(nullの場合は判定しない)。
        /// </summary>
        public bool? IsThumbnailCache
        {
            get;
            set;
        }
        #endregion プロパティ

        // ElroVo02166↓
        /// <summary>
        /// 比較を行う。
        /// </summary>
        /// <param name="src">比較対象</param>
        /// <returns>比較結果</returns>
        public bool Compare(CDtExtendedInfoContainer src)
        {
            if (src == null)
            {
                // A null argument counts as not equal.
                return false;
            }

            // Path is not compared, e.g. two containers for different files with equal Created,
            // Modified and FileSize give true.
            return Created == src.Created && Modified == src.Modified && FileSize == src.FileSize;
        }
        // ElroVo02166↑

        /// <summary>
        /// 比較を行う。
        /// </summary>
        /// <param name="src">比較対象</param>
        /// <returns>比較結果</returns>
        public bool Compare(CDtIpcExtendedInfoArgument src)
        {
            if (src == null)
            {
                return false;
            }

            // Same three-field test against an IPC argument, so a container can be matched against
            // an incoming argument without building a second container.
            return Created == src.Created && Modified == src.Modified && FileSize == src.FileSize;
        }

        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            // Fields are concatenated without separators, e.g. Path=[x]Created=[0]Modified=[0]...
            b.Append("Path=[").Append(this.Path).Append("]");
            b.Append("Created=[").Append(this.Created).Append("]");
            b.Append("Modified=[").Append(this.Modified).Append("]");
            b.Append("FileSize=[").Append(this.FileSize).Append("]");
            b.Append("ExtendedInfo=[").Append(this.ExtendedInfo).Append("]");
            b.Append("IsFirstPriority=[").Append(this.IsFirstPriority).Append("]");
            b.Append("CompareObject=[").Append(this.CompareObject).Append("]");
            // The arrays print as their type name, such as System.String[], not their contents,
            // and null prints as []. The labels say State where the property names say Target.
            b.Append("CrawlStateList=[").Append(this.CrawlTargetList).Append("]");
            b.Append("NonCrawlStateList=[").Append(this.NonCrawlTargetList).Append("]");

            return b.ToString();
        }
        

    #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object, since disposal has already
            // happened.
            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // The null check makes a second Dispose call a no-op.
            if (disposing && m_mre != null)
            {
                m_mre.Dispose();
                m_mre = null;
            }
        }
        #endregion IDisposable
    }
}
