using System;
using System.Collections.Generic;
using System.Threading;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    /// <summary>
    /// Timer to make the update processing on the client timing and database updates<br/>
    /// An event registered with the file system watcher, create it for request correspondence<br/>
    /// </summary>
    class CDtNotificationTimer : IDisposable
    {
        /// <summary>
        /// 60000 ms, one minute. Start uses it as both the due time and the period.
        /// </summary>
        private const int TIMER_INTERVAL = 60000; // Timer interval ms

        /// <summary>
        /// Logger
        /// </summary>
        private static CDtDbmLogging s_logger = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Instance
        /// </summary>
        private static CDtNotificationTimer s_instance = null;

        /// <summary>
        /// Locked object
        /// </summary>
        private static Object s_lockObject = new object();

        /// <summary>
        /// Timer
        /// </summary>
        private Timer m_timer;

        /// <summary>
        /// List of the notification destination
        /// </summary>
        private IList<CDtNotifyInfo> m_timerNotifyList;
        /// <summary>
        /// Watcher
        /// </summary>
        private CDtFileEventWatcher m_watcher;

        /// <summary>
        /// Constructor<br/>
        /// </summary>
        private CDtNotificationTimer()
        {
            // Created with no due time, so it is idle until Start.
            m_timer = new Timer(timerCallbackForNotify);
            // Duplicate detection in SetNotify and RemoveNotify depends on how CDtNotifyInfo
            // defines equality.
            m_timerNotifyList = new System.Collections.ObjectModel.Collection<CDtNotifyInfo>();
        }

        #region Instance, property

        internal static CDtNotificationTimer Instance
        {
            get
            {
                // Created on first access. Dispose resets it to null so a later access builds a
                // fresh timer.
                if (s_instance == null)
                {
                    s_instance = new CDtNotificationTimer();
                }
                return s_instance;
            }
        }

        internal CDtFileEventWatcher Watcher
        {
            get
            {
                return m_watcher;
            }
            set
            {
                // Replaced by every adapter constructor.
                m_watcher = value;
            }
        }

        /// <summary>Number of updated list</summary>
        internal int NotifyListCount
        {
            get
            {
                return m_timerNotifyList.Count;
            }
        }

        #endregion


        #region  Add and remove the update list
        /// <summary>
        /// Add the notification destination to the notification list<br/>
        /// </summary>
        /// <param name="i_filePath">File path of update targets</param>
        /// <param name="i_updateType">Update type</param>
        internal void SetNotify(string i_filePath, DtUpdateType i_updateType)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                return;
            }

            CDtNotifyInfo notifyInfo = new CDtNotifyInfo();
            notifyInfo.FileName = i_filePath;
            notifyInfo.UpdateType = i_updateType;
            // Every entry is built with the same Time so that only path and update type
            // distinguish requests.
            notifyInfo.Time = DateTime.MinValue;   // I do not use the time now.

            // Same lock as the timer callback, so the list is never changed while NotifyWatcher is
            // working on it.
            lock (s_lockObject)
            {
                if (!m_timerNotifyList.Contains(notifyInfo))
                {
                    m_timerNotifyList.Add(notifyInfo);
                    s_logger.LogError("NotificationTimer set. Type={0} File={1} ListCount={2}", i_updateType, i_filePath, m_timerNotifyList.Count);
                }
            }
        }

        internal void RemoveNotify(string i_filePath, DtUpdateType i_updateType)
        {
            if (string.IsNullOrEmpty(i_filePath))
            {
                return;
            }

            CDtNotifyInfo notifyInfo = new CDtNotifyInfo();
            notifyInfo.FileName = i_filePath;
            notifyInfo.UpdateType = i_updateType;
            notifyInfo.Time = DateTime.MinValue;   // I do not use the time now.

            lock (s_lockObject)
            {
                if (m_timerNotifyList.Contains(notifyInfo))
                {
                    m_timerNotifyList.Remove(notifyInfo);
                    s_logger.LogError("NotificationTimer remove. Type={0} File={1} ListCount={2}", i_updateType, i_filePath, m_timerNotifyList.Count);
                }
            }
        }
        #endregion

        /// <summary>
        /// Start the update notification timer<br/>
        /// </summary>
        internal void Start()
        {
            if (m_timer != null)
            {
                m_timer.Change(TIMER_INTERVAL, TIMER_INTERVAL);
            }
        }

        /// <summary>
        /// Stopped the update notification timer<br/>
        /// </summary>
        internal void Stop()
        {
            if (m_timer != null)
            {
                // Disarms the timer without disposing it, so Start can resume it.
                m_timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Notification timer for the event to callback the watcher<br/>
        /// </summary>
        /// <param name="state">Status object</param>
        private void timerCallbackForNotify(object state)
        {
            lock (s_lockObject)
            {
                if (Watcher != null)
                {
                    try
                    {
                        s_logger.LogComment(2u, "NotificationTimer : start notify. Count={0}", m_timerNotifyList.Count);
                        // The live list is passed under the lock. Whatever NotifyWatcher does to
                        // it happens before SetNotify or RemoveNotify can run.
                        Watcher.NotifyWatcher(m_timerNotifyList);
                    }
                    catch (System.Exception e)
                    {
                        s_logger.LogError("NotificationTimer : notify failed. Count={0}", m_timerNotifyList.Count);
                        s_logger.LogErrorException(e);
                    }
                }
            }
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_timer != null)
                {
                    m_timer.Dispose();
                }
                m_timer = null;
                // Clears the singleton so Instance does not hand out a disposed timer.
                s_instance = null;
            }
        }

        #endregion
    }
}
