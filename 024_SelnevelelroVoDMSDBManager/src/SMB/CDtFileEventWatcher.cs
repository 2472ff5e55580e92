/*
 * Watches a directory tree and turns each file-system event into a database command that is queued
 * on a CDtUpdater. The constructor loads watcher rules from the configured rule file and builds a
 * CDtFileSystemWatcher that calls fsw_ChangedHandler for every event. The handler picks one of
 * five prototype commands by change type, clones it, fills in the paths from the event and
 * enqueues the clone. Start and Stop only pass through to the watcher, and Dispose releases the
 * watcher and all prototypes together.
 */
using System;
using System.IO;
using Selnevel.elroVo.DMS.Utility;

using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.DAO;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB;

namespace Selnevel.elroVo.DMS.DBManager.SMB {
    public class CDtFileEventWatcher : IDisposable {
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();
        
        private Selnevel.elroVo.DMS.Utility.CDtFileSystemWatcher fsw;
        
        /// <summary>
        /// Receiver of every command built here; the watcher never runs commands itself.
        /// </summary>
        private CDtUpdater m_updater;
        /// <summary>
        /// Prototype commands, one per change type; the handler only clones them and fills the
        /// clone's Parameters, never the prototype's.
        /// </summary>
        private CDtWatcherChanged m_chgcmd = new CDtWatcherChanged();
        private CDtWatcherCreated m_crtcmd = new CDtWatcherCreated();
        private CDtWatcherDeleted m_delcmd = new CDtWatcherDeleted();
        private CDtWatcherRenamed m_rnmcmd = new CDtWatcherRenamed();
        private CDtWatcherUnknown m_unkcmd = new CDtWatcherUnknown();

        public CDtFileEventWatcher(string path, CDtUpdater updater) {
            this.m_updater = updater;

            CDtSMBEventSettingData settings = new CDtSMBEventSettingData();
            // The rule settings are read before the watcher is built, because the watcher receives
            // them in its constructor.
            settings.LoadsFileSystemSettingFromOriginalPath(CDtDbmProperties.WATCHER_RULE_FILE);
            // Covers name, directory, attribute, size, write-time and creation-time changes, so
            // attribute-only or timestamp-only edits also raise events.
            NotifyFilters filters = NotifyFilters.FileName
                    | NotifyFilters.DirectoryName | NotifyFilters.Attributes
                    | NotifyFilters.Size | NotifyFilters.LastWrite
                    | NotifyFilters.CreationTime;

            fsw = new Selnevel.elroVo.DMS.Utility.CDtFileSystemWatcher(
                path,
                filters,
                this.fsw_ChangedHandler,
                settings,
                true);
        }

        private void fsw_ChangedHandler(object sender, CDtFileSystemEventArgs e) {
            s_log.LogComment(2, "ChangeType:{0}, LocalPath:{1}, OldLocalPath:{2}",
                    e.ChangeType, e.LocalPath, e.OldLocalPath);

            CDtDaoCommand cmd = null;
            // The switch uses ChangeTypeEx rather than ChangeType, since it distinguishes an
            // Unknown kind that the logged ChangeType does not.
            switch (e.ChangeTypeEx) {

            case DtWatcherChangeTypes.Changed: {
                CDtWatcherChanged dbChangedCmd = (CDtWatcherChanged)this.m_chgcmd.Clone();
                // RootPath is the watched root, while Path is the event's local path, so the
                // command can relate the file to its watched root.
                dbChangedCmd.Parameters.RootPath = fsw.Path;
                dbChangedCmd.Parameters.Path = e.LocalPath;
                cmd = dbChangedCmd;
                break;
            }
            case DtWatcherChangeTypes.Created: {
                CDtWatcherCreated dbCreatedCmd = (CDtWatcherCreated)this.m_crtcmd.Clone();
                dbCreatedCmd.Parameters.RootPath = fsw.Path;
                dbCreatedCmd.Parameters.Path = e.LocalPath;
                cmd = dbCreatedCmd;
                break;
            }
            case DtWatcherChangeTypes.Deleted: {
                CDtWatcherDeleted dbDeletedCmd = (CDtWatcherDeleted)this.m_delcmd.Clone();
                // Deleted sets only Path; it is the one case that leaves RootPath unset.
                dbDeletedCmd.Parameters.Path = e.LocalPath;
                cmd = dbDeletedCmd;
                break;
            }
            case DtWatcherChangeTypes.Renamed: {
                CDtWatcherRenamed dbRenamedCmd = (CDtWatcherRenamed)this.m_rnmcmd.Clone();
                dbRenamedCmd.Parameters.RootPath = fsw.Path;
                dbRenamedCmd.Parameters.OldPath = e.OldLocalPath;
                dbRenamedCmd.Parameters.NewPath = e.LocalPath;
                cmd = dbRenamedCmd;
                break;
            }
            // Unknown events carry both old and new paths like a rename, so the command can handle
            // whichever path is present.
            case DtWatcherChangeTypes.Unknown: {
                CDtWatcherUnknown dbUnknownCmd = (CDtWatcherUnknown)this.m_unkcmd.Clone();
                dbUnknownCmd.Parameters.RootPath = fsw.Path;
                dbUnknownCmd.Parameters.OldPath = e.OldLocalPath;
                dbUnknownCmd.Parameters.NewPath = e.LocalPath;
                cmd = dbUnknownCmd;
                break;
            }
            // Any other change type leaves cmd null, and nothing is enqueued.
            default:
                break;
            }

            if (cmd != null) {
                this.m_updater.Enqueue(cmd);
            }
        }

        public void Start() {

            CDtDbmLogging.LogFunctionStart();

            try {
                // If starting fails, the watcher is stopped before the exception is rethrown, so a
                // half-started watcher is not left running.
                this.fsw.Start();
            } catch {
                this.fsw.Stop();
                throw;
            } finally {
                CDtDbmLogging.LogFunctionEnd();
            }
        }
        
        public void Stop() {
            CDtDbmLogging.LogFunctionStart();
            try {
                this.fsw.Stop();
            } finally {
                CDtDbmLogging.LogFunctionEnd();
            }
        }

        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // The watcher is disposed first so no new events arrive while the prototypes are
                // being disposed; fsw is not set to null afterwards.
                if (this.fsw != null) this.fsw.Dispose();

                if (this.m_chgcmd != null) this.m_chgcmd.Dispose();
                // Each prototype is set to null after disposal so a second Dispose call skips it.
                this.m_chgcmd = null;

                if (this.m_crtcmd != null) this.m_crtcmd.Dispose();
                this.m_crtcmd = null;

                if (this.m_delcmd != null) this.m_delcmd.Dispose();
                this.m_delcmd = null;

                if (this.m_rnmcmd != null) this.m_rnmcmd.Dispose();
                this.m_rnmcmd = null;

                if (this.m_unkcmd != null) this.m_unkcmd.Dispose();
                this.m_unkcmd = null;
            }
        }
    }
}
