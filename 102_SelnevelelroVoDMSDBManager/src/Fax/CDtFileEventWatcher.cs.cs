/*
 * Watches a fax folder for changes to a file ending in "dtFax.iwdb", reads the entries not yet
 * notified through the crawl XML manager, and turns each one into a DAO command queued on the
 * updater. NotifyChangedByCrawlXml is reached from the watcher's handler or from outside code. It
 * runs under a lock shared by every instance: it reloads the file, checks that its write time held
 * steady, hands the entries to NotifyWatcher, and in its finally block marks them notified and
 * stores the timestamp. Read failures raise a counter that, on reaching the limit, requests a
 * forced update for the next crawl.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.Fax
{
    using Exception = System.Exception;
    ///**
    // * CDtFileEventWatcher クラス
    // */
    public class CDtFileEventWatcher : IDisposable
    {
        //----- [静的項目] --------------------------------------------------

        /**
         *  ログ出力
         */
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Static, so calls to NotifyChangedByCrawlXml from all instances are serialized, even
        /// those watching different folders.
        /// </summary>
        private static object s_lockObject = new object();

        //----- [メンバ変数] ------------------------------------------------

        private CDtFileSystemWatcher m_fsw;
        /// <summary>
        /// Root folder that is watched, resolved against in NotifyWatcher, and passed as RootPath
        /// to Created and Changed commands.
        /// </summary>
        private string m_dir = String.Empty;
        private CDtUpdater m_updater;
        /// <summary>
        /// May be null; it is called only for Renamed entries, with the folder of the entry's path.
        /// </summary>
        private Action<string> m_crawlAction;
        private bool m_useWatcher;
        /// <summary>
        /// Copied into the parameters of Created and Changed commands only.
        /// </summary>
        private bool m_isABox;
        /// <summary>
        /// Counts read failures and is never reset in this class; the settable ReadErrorCount lets
        /// outside code reset it.
        /// </summary>
        private int m_readErrorCount;
        private const int READ_ERROR_LIMIT = 3;

        /// <summary>
        /// Templates that are cloned for each event, so every queued command gets its own
        /// parameters; Dispose releases them.
        /// </summary>
        private CDtWatcherChanged m_chgcmd = new CDtWatcherChanged();
        private CDtWatcherCreated m_crtcmd = new CDtWatcherCreated();
        private CDtWatcherDeleted m_delcmd = new CDtWatcherDeleted();

        /// <summary>
        /// Stays MinValue unless SetInitialDate is called; NotifyWatcher passes it to
        /// CheckPathAfterInitialDate.
        /// </summary>
        private DateTime m_initialDate = DateTime.MinValue;

        //----- [メンバメソッド] --------------------------------------------------

        /**
         *  コンストラクタ
         */
        public CDtFileEventWatcher(string i_path, CDtUpdater i_updater, bool i_useWatcher, Action<string> i_crawlAction)
        {
            m_updater = i_updater;
            m_dir = i_path;
            m_crawlAction = i_crawlAction;
            m_useWatcher = i_useWatcher;
            // Goes through the property setter, so constructing with true builds the watcher and
            // reads FaxEventSetting.xml at once.
            FileSystemWatchEnabled = i_useWatcher;
        }

        /**
         *  UseWatcher
         */
        internal bool UseWatcher
        {
            get { return m_useWatcher; }
        }

        /**
         *  FileSystemWatchEnabled
         */
        internal bool FileSystemWatchEnabled
        {
            get { return null != m_fsw; }
            set
            {
                // Any existing watcher is disposed first, so setting true again builds a fresh one
                // and setting false leaves none.
                if (null != m_fsw)
                {
                    m_fsw.Dispose();
                }

                m_fsw = null;

                if (value)
                {
                    var event_setting = new CDtFileSystemEventSettingData();
                    event_setting.LoadsFileSystemSettingFromOriginalPath(Path.Combine(CDtDbmProperties.APP_DATA_PATH_COMMON, "FaxEventSetting.xml"));

                    var filter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;
                    var handler = new EventHandler<CDtFileSystemEventArgs>(watcherChangedHandler);
                    // The watcher is only created here; Start must be called before it runs.
                    m_fsw = new CDtFileSystemWatcher(m_dir, filter, handler, event_setting, false);
                }
            }
        }

        /**
         *  PoolingInterval
         */
        internal static int PoolingInterval
        {
            // Fixed value, not used anywhere in this class.
            get { return 30000; }
        }

        internal bool IsABox
        {
            get { return m_isABox; }
            set { m_isABox = value; }
        }

        internal int ReadErrorCount
        {
            get { return m_readErrorCount; }
            set { m_readErrorCount = value; }
        }

        /// <summary>
        /// A forced error jumps the count straight to the limit, and any other error adds one.
        /// Example: count 1, forced, becomes 3 and requests a forced update. Count 3, forced, takes
        /// the else branch, becomes 4, and no request is made, because the check is for equality.
        /// </summary>
        private void setReadError(bool i_force)
        {
            if (i_force && ReadErrorCount < READ_ERROR_LIMIT)
            {
                ReadErrorCount = READ_ERROR_LIMIT;
            }
            else
            {
                ++m_readErrorCount;
            }

            if (ReadErrorCount == READ_ERROR_LIMIT)
            {
                // Errors from the XML manager are logged and not thrown, because this is called
                // from inside the catch path of NotifyChangedByCrawlXml.
                try
                {
                    CDtXmlManager xml = CDtXmlManager.GetInstance(m_dir, DtXmlType.Crawl);
                    xml.SetForceUpdate(true);
                    s_log.LogError("dtFax.iwdb read error continue. setted force update for next crawl.");
                }
                catch (ArgumentException e)
                { s_log.LogErrorException(e); }
                catch (System.Xml.XmlException e)
                { s_log.LogErrorException(e); }
            }
        }

        private void watcherChangedHandler(object sender, CDtFileSystemEventArgs e)
        {
            // The match ignores case and uses the end of the path; only Created and Changed events
            // start a notification check.
            if (e.LocalPath.EndsWith("dtFax.iwdb", StringComparison.OrdinalIgnoreCase))
            {
                if (e.ChangeType == WatcherChangeTypes.Created || e.ChangeType == WatcherChangeTypes.Changed)
                {
                    NotifyChangedByCrawlXml();
                }
            }
        }

        internal void SetInitialDate(DateTime i_initialDate)
        {
            m_initialDate = i_initialDate;
        }

        /// <summary>
        /// Holds the shared lock for the whole check, so a watcher event and a direct call cannot
        /// process the same file at once.
        /// </summary>
        internal void NotifyChangedByCrawlXml()
        {
            lock (s_lockObject)
            {
                bool isSucceeded = false;
                bool isRewrite = false;
                DateTime? timestamp = null;
                CDtXmlManager xml = null;
                IList<CDtNotifyInfo> notifyInfoList = null;
                try
                {
                    xml = CDtXmlManager.GetInstance(this.m_dir, DtXmlType.Crawl);
                    // A null timestamp means the stored write time has not changed, so there is
                    // nothing new to read.
                    timestamp = xml.CheckLastWriteTime();
                    if (timestamp == null)
                    {
                        return;
                    }

                    if (!timestamp.HasValue)
                    {
                        return;
                    }

                    s_log.LogComment(2u, "dtFax.iwdb lastWriteTime changed. {0}", timestamp);
                    // A failed reload counts as one read error and leaves the stored timestamp
                    // alone, so the next call sees the file as changed again.
                    if (!xml.Reload())
                    {
                        s_log.LogError("dtFax.iwdb read error. try next polling time.");
                        setReadError(false);
                        return;
                    }

                    DateTime aftertime = xml.GetLastWriteTime();
                    // A write time that differs from the one read before the reload means the file
                    // was written while it was being read. The data is discarded so that a
                    // half-written list is never acted on.
                    if (timestamp.Value.CompareTo(aftertime) != 0)
                    {
                        s_log.LogError("dtFax.iwdb changed after reading. try next polling time.");
                        setReadError(false);
                        return;
                    }

                    notifyInfoList = xml.GetNotifyInfoListWithoutNotified();
                    if (notifyInfoList.Count == 0)
                    {
                        s_log.LogError("dtFax.iwdb changed. but notify data count is 0. try next polling time.");
                        // An empty list counts as a forced error, so from a count below the limit
                        // it requests a forced update at once.
                        setReadError(true);
                        return;
                    }

                    int beforecount = notifyInfoList.Count;
                    isSucceeded = NotifyWatcher(notifyInfoList);
                    // isRewrite is true only when NotifyWatcher removed no error entries. Only
                    // then is the timestamp stored, so a list with errors is read again on the
                    // next call.
                    isRewrite = beforecount == notifyInfoList.Count;
                    return;
                }
                catch (Exception e)
                {
                    s_log.LogError("dtFax.iwdb read error. try next polling time.");
                    s_log.LogErrorException(e);
                    setReadError(false);
                    return;
                }
                finally
                {
                    // This also runs after the early returns, but isSucceeded and isRewrite are
                    // set only after NotifyWatcher finishes, so only a full pass marks entries or
                    // stores the timestamp.
                    if (xml != null)
                    {
                        if (isSucceeded)
                        {
                            // By now the list no longer holds the entries that NotifyWatcher
                            // removed as errors, so those are not marked notified.
                            xml.SetNotifiedInfoList(notifyInfoList);
                            s_log.LogComment(2u, "NotifyCheck : update notified count={0}.", notifyInfoList.Count);
                        }

                        if (isRewrite)
                        {
                            if (timestamp.HasValue)
                            {
                                xml.UpdateLastWriteTime(timestamp.Value);
                            }
                        }
                    }

                    s_log.LogComment(2u, "NotifyCheck : end update check result={0}.", isSucceeded);
                }
            }
        }

        /// <summary>
        /// Returns false only for a null list, and true otherwise. Entries that cannot be resolved
        /// or have an unknown type are removed from the caller's list in place.
        /// </summary>
        internal bool NotifyWatcher(IList<CDtNotifyInfo> io_notifyList)
        {
            if (io_notifyList == null)
            {
                return false;
            }

            // Errors are collected and removed after the loop, because removing from io_notifyList
            // while the foreach runs over it would break the enumeration.
            Collection<CDtNotifyInfo> error_lst = new Collection<CDtNotifyInfo>();
            foreach (CDtNotifyInfo notifyInfo in io_notifyList)
            {
                // All is used as a marker for "no event to raise"; only Created, Changed and
                // Deleted replace it.
                WatcherChangeTypes changetype = WatcherChangeTypes.All;
                string path = notifyInfo.GetFilePathWithCheck(this.m_dir);
                if (string.IsNullOrEmpty(path))
                {
                    error_lst.Add(notifyInfo);
                    continue;
                }

                try
                {
                    // Entries that fail the date check are skipped without being treated as
                    // errors. They stay in the list and are later marked notified, so they are not
                    // retried.
                    if (!CDtFindFileFax.CheckPathAfterInitialDate(this.m_initialDate, Path.GetDirectoryName(path), this.m_dir))
                    {
                        s_log.LogWarning("dtFax.iwdb: NotifyFilePath is out of active span. Path={0}", path);
                        continue;
                    }
                }
                catch (ArgumentException e)
                {
                    s_log.LogError("dtFax.iwdb: NotifyFilePath is illegal. Path={0} Message={1}", path, e.Message);
                    error_lst.Add(notifyInfo);
                    continue;
                }
                catch (IOException e)
                {
                    s_log.LogError("dtFax.iwdb: NotifyFilePath is illegal. Path={0} Message={1}", path, e.Message);
                    error_lst.Add(notifyInfo);
                    continue;
                }

                switch (notifyInfo.UpdateType)
                {
                    case DtUpdateType.Created:
                        changetype = WatcherChangeTypes.Created;
                        break;
                    case DtUpdateType.Changed:
                        changetype = WatcherChangeTypes.Changed;

                        // Changed events target the path with ".iwfu" appended, not the entry's
                        // own file.
                        path += ".iwfu";

                        break;
                    case DtUpdateType.Deleted:
                        changetype = WatcherChangeTypes.Deleted;
                        break;
                    // changetype stays All here, so a Renamed entry queues no command and only
                    // triggers the crawl action.
                    case DtUpdateType.Renamed:
                        // 変更後のファイル名は吸い上げできない
                        if (m_crawlAction != null)
                        {
                            m_crawlAction(Path.GetDirectoryName(path));
                        }
                        break;
                    default:
                        s_log.LogError("dtFax.iwdb: CDtNotifyInfo.UpdateType is illegal. Value={0}", notifyInfo.UpdateType);
                        error_lst.Add(notifyInfo);
                        continue;
                }

                if (changetype != WatcherChangeTypes.All)
                {
                    // The same path is passed as both the local and the old local path; only the
                    // change type and LocalPath are read downstream.
                    CDtFileSystemEventArgs e = new CDtFileSystemEventArgs(changetype, Path.GetDirectoryName(path), Path.GetFileName(path), path, path);
                    notifyWatcherHandler(notifyInfo, e);
                }
            }

            // エラーリストにあるNotifyInfoをリストから削除
            foreach (CDtNotifyInfo err_info in error_lst)
            {
                if (io_notifyList.Contains(err_info))
                {
                    io_notifyList.Remove(err_info);
                }
            }

            return true;
        }

        /// <summary>
        /// sender is the CDtNotifyInfo entry. It becomes OriginalSource for Created and Changed
        /// commands, while Deleted commands carry only the path.
        /// </summary>
        private void notifyWatcherHandler(object sender, CDtFileSystemEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            s_log.LogComment(2u, "ChangeType:{0}, LocalPath:{1}, OldLocalPath:{2}", e.ChangeType, e.LocalPath, e.OldLocalPath);
            CDtDaoCommand cmd = null;
            var ntinfo = sender as CDtNotifyInfo;
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Changed:
                    {
                        CDtWatcherChanged chgcmd = (CDtWatcherChanged)m_chgcmd.Clone();
                        chgcmd.Parameters.Path = e.LocalPath;
                        chgcmd.Parameters.RootPath = this.m_dir;
                        chgcmd.Parameters.IsABox = IsABox;
                        chgcmd.Parameters.OriginalSource = ntinfo;
                        cmd = chgcmd;
                    }
                    break;
                case WatcherChangeTypes.Created:
                    {
                        CDtWatcherCreated crtcmd = (CDtWatcherCreated)m_crtcmd.Clone();
                        crtcmd.Parameters.Path = e.LocalPath;
                        crtcmd.Parameters.RootPath = this.m_dir;
                        crtcmd.Parameters.IsABox = IsABox;
                        crtcmd.Parameters.OriginalSource = ntinfo;
                        cmd = crtcmd;
                    }
                    break;
                case WatcherChangeTypes.Deleted:
                    {
                        CDtWatcherDeleted delcmd = (CDtWatcherDeleted)m_delcmd.Clone();
                        delcmd.Parameters.Path = e.LocalPath;
                        cmd = delcmd;
                    }
                    break;
                case WatcherChangeTypes.Renamed:
                    break;
                // The combined flag value and Renamed queue nothing.
                case WatcherChangeTypes.Created | WatcherChangeTypes.Deleted:
                    break;
            }

            if (cmd != null)
            {
                // Commands are only queued here; the updater runs them.
                m_updater.Enqueue(cmd);
            }
        }

        /**
         *  Start
         */
        public void Start()
        {
            CDtDbmLogging.LogFunctionStart();
            try
            {
                // When watching is disabled, Start does nothing and notifications come only from
                // direct calls to NotifyChangedByCrawlXml.
                if (m_fsw != null)
                {
                    m_fsw.Start();
                }
            }
            catch
            {
                // Stops the watcher before rethrowing, so a failed start does not leave it half
                // running.
                if (m_fsw != null)
                {
                    m_fsw.Stop();
                }
                throw;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();
            }
        }

        /**
         *  Stop
         */
        public void Stop()
        {
            CDtDbmLogging.LogFunctionStart();
            try
            {
                if (m_fsw != null)
                {
                    m_fsw.Stop();
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();
            }
        }

        //--------------------------------------------------
        // Implementation of IDisposable
        //--------------------------------------------------

        /**
         *  Dispose
         */
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /**
         *  Dispose
         */
        protected virtual void Dispose(bool disposing)
        {
            // Managed members are released only when called from Dispose(), since there is no
            // finalizer.
            if (disposing)
            {
                if (m_fsw != null)
                {
                    m_fsw.Dispose();
                }

                if (m_chgcmd != null)
                {
                    m_chgcmd.Dispose();
                }
                m_chgcmd = null;

                if (m_crtcmd != null)
                {
                    m_crtcmd.Dispose();
                }
                m_crtcmd = null;

                if (m_delcmd != null)
                {
                    m_delcmd.Dispose();
                }
                m_delcmd = null;
            }
        }
    }
}
