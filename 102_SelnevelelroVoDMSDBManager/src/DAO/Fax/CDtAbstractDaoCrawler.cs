/*
 * Holds the shared state of a crawler that walks a fax data directory and records what it finds in
 * the management database: a stop flag, a run state, a file finder, the data directory, a
 * notification object and the active-span cutoff date. Subclasses drive the crawl. Initialize must
 * run before a crawl, since it resets the finder, clears the stop flag, sets the state to
 * FindBefore, derives InitialDate and creates the notification object. Start, Stop and StopWait
 * only flip the flag that the crawl loops poll between items, and Dispose raises that flag before
 * it releases the finder and the notification object.
 */
using System;
using System.Data.Common;

using Selnevel.elroVo.DMS.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.Utility.DAO.SQL;

using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax
{
    /// <summary>
    /// 送信情報を管理用DBに定期的に反映する機能を持ったCrawlerの親クラス。
    /// </summary>
    public abstract class CDtAbstractDaoCrawler : CDtDaoCommandNonQuery, IDisposable
    {
        /// <summary>
        /// Crawl progress; the new-item crawler moves from FindBefore to FindStart once the finder
        /// root is found, and then to Complete when a pass ends without a stop.
        /// </summary>
        protected enum State
        {
            FindBefore,

            FindStart,

            CompareTempStart,

            Complete
        };

        /// <summary>
        /// Starts true, so a crawl run before Initialize or Start does nothing.
        /// </summary>
        private bool m_isStop = true;

        private State m_runState;

        private CDtFindFileFax m_find;
        private string m_dir;   // データ保存ディレクトリ
        private CDtNotification m_notification;


        #region プロパティ
        protected bool IsStop
        {
            get { return this.m_isStop; }
            set { this.m_isStop = value; }
        }
        protected State RunState
        {
            get { return this.m_runState; }
            set { this.m_runState = value; }
        }
        internal CDtFindFileFax Find
        {
            get { return this.m_find; }
        }
        protected string Dir
        {
            get { return this.m_dir; }
            set { this.m_dir = value; }
        }
        #endregion

        public int NumberOfCores { get; set; }

        protected CDtAbstractDaoCrawler(string dir, string findDir)
            : base(false)
        {
            this.m_dir = dir;
            this.m_find = new CDtFindFileFax(findDir);
            // Placeholders that stay in effect until Initialize reads the configured span.
            this.ActiveSpan = 0;
            this.InitialDate = DateTime.MinValue;
        }
        public void Initialize()
        {
            this.m_find.Initialize();

            #region 変数初期化
            this.m_isStop = false;

            this.m_runState = State.FindBefore;

            this.setActiveSpanAndInitialDate();

            // Notification stays null until this point, so a crawl run before Initialize fails as
            // soon as it tries to start notification.
            this.m_notification = new CDtNotification();
            #endregion
        }

        public bool IsComplete
        {
            get
            {
                return  this.m_runState == State.Complete;
            }
        }

        #region 公開メソッド
        public void Start()
        {
            this.m_isStop = false;
        }
        /// <summary>
        /// Only sets the flag; a running crawl stops at its next check, which happens between
        /// items.
        /// </summary>
        public void Stop()
        {
            this.m_isStop = true;
        }
        // 完了までロックしない
        public void StopWait()
        {
            this.m_isStop = true;
        }
        #endregion


        #region IDisposable メンバ
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_isStop = true;
                if (this.m_find != null) this.m_find.Dispose();
                this.m_find = null;

                if (this.m_notification != null) this.m_notification.Dispose();
                this.m_notification = null;
            }

            base.Dispose(disposing);
        }
        #endregion


        #region CDtAbstractDaoCommand 実装
        /// <summary>
        /// The crawler has no SQL text of its own; its work runs through the DAO objects that
        /// subclasses hold.
        /// </summary>
        public override string CommandText
        {
            get
            {
                return null;
            }
        }
        #endregion


        #region 有効期限・最古日付設定
        protected DtActiveSpan ActiveSpan { get; private set; }

        protected internal DateTime InitialDate { get; set; }

        private void setActiveSpanAndInitialDate()
        {
            this.ActiveSpan = CDtCabinetIwz.GetActiveSpanSetting(this.Dir, GetType());
            // ActiveSpan is cast to a month count: a span of 3 gives the date three months before
            // today, at midnight.
            this.InitialDate = DateTime.Today.AddMonths(-(int)this.ActiveSpan);
        }
        #endregion


        #region Notification
        protected CDtNotification Notification
        {
            get
            {
                return m_notification;
            }
        }
        #endregion
    }
}
