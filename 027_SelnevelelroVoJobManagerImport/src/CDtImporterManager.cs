/*
 * Runs a single manager that imports job history files from a folder named in the current user's
 * registry, working inside an Import workspace with Upload and History subfolders, and in upload
 * mode sends ended fax jobs to a server database. Initialize records the caller's dispatcher and
 * starts a background STA thread that builds a registry monitor, a file watcher, a polling
 * monitor, an importer worker and, in upload mode, an updater worker, then pumps its own
 * dispatcher. Watcher and job-status callbacks are queued onto that thread, and import and history
 * events are relayed back to the caller's thread. Ended jobs wait in a locked list until the
 * updater reports them sent. Dispose stops the monitors first, then cancels the workers and waits
 * for them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.JobManager.Trace;
using Microsoft.Win32;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// Manag history import or update.
    /// </summary>
    public class CDtImporterManager : IDisposable
    {
        #region Member

        /// <summary>
        /// Registry key that elroVo has. 
        /// </summary>
        private const string registryKey = @"Software\Selnevel\FaxJobHistory";

        /// <summary>
        /// DispatcherObject.Dispatcher of owner thread.
        /// </summary>
        private Dispatcher m_ownerDispatcher = null;
        
        /// <summary>
        /// Thread that has worker thread for import.
        /// </summary>
        private Thread m_manageThread = null;

        /// <summary>
        /// DispatcherObject.Dispatcher of m_manageThread thread.
        /// </summary>
        private Dispatcher m_threadDispatcher = null;

        /// <summary>
        /// Folder path that import client put history-file what is imported.
        /// </summary>
        private string m_importFolderPath = null;

        /// <summary>
        /// Folder path that import client copy history file from History or Import-folder.
        /// </summary>
        private string m_uploadFolderPath = null;

        /// <summary>
        /// Selnevel.elroVo.JobManager/JobHistory elroVo put history file.
        /// </summary>
        private string m_historyFolderPath = null;

        /// <summary>
        /// m_watcher.MonitorFilePath in history file path. This is path of JobHistoryInfo.FJH. 
        /// </summary>
        private string m_historyFJHPath
        {
            // Built from the History folder set in Initialize. On Windows, a settings folder of
            // C:\S gives C:\S\Import\History\JobHistoryInfo.FJH. Before Initialize,
            // m_historyFolderPath is null, and concatenating null yields an empty string, so the
            // result is only the separator followed by the file name.
            get { return m_historyFolderPath + Path.DirectorySeparatorChar + @"JobHistoryInfo.FJH"; }
        }
 
        /// <summary>
        /// JobHistoryFind watching history file created or deleted.
        /// </summary>
        private CDtFaxSendHistoryWatcher m_watcher = null;

        /// <summary>
        /// JobHistoryFind watching history file path update.
        /// </summary>
        private CDtRegistryMonitor m_registryMonitor = null;
        
        /// <summary>
        /// JobHistoryFind polling history file update. 
        /// </summary>
        private CDtPollingMonitor m_pollingMonitor = null;

        /// <summary>
        /// JobHistoryFind who uploading history.
        /// </summary>
        private CDtFaxSendHistoryImporter m_importer = null;

        /// <summary>
        /// m_importer.RunWorkerCompleted event handler.
        /// </summary>
        private RunWorkerCompletedEventHandler m_importerWorkerCompletedEventHandler = null;

        /// <summary>
        /// m_importer.HistoryUploadedEvent event handler.
        /// </summary>
        private EventHandler<CDtHistoryEventArgs> m_importerHistoryUploadedEventHandler = null;

        /// <summary>
        /// JobHistoryFind check for updating and updating.
        /// </summary>
        private CDtFaxSendHistoryUpdater m_updater = null;

        /// <summary>
        /// m_updater.RunWorkerCompleted event handler.
        /// </summary>
        private RunWorkerCompletedEventHandler m_updaterWorkerCompletedEventHandler = null;

        /// <summary>
        /// m_updater.HistoryUpdatededEvent event handler.
        /// </summary>
        private EventHandler<CDtHistoryEventArgs> m_importerHistoryUpdatedEventHandler = null;
        
        /// <summary>
        /// Job history path read from registry.
        /// </summary>
        private string m_jobHistoryPath = null;

        /// <summary>
        /// JobHistoryFind job info list for update.
        /// </summary>
        private List<CDtFaxSendJobInfo> m_updateWaitList = null;

        /// <summary>
        /// sessionEndingEventHandler.
        /// </summary>
        private SessionEndingEventHandler m_sesionEndingEventHandler = null;

        /// <summary>
        /// check trace restarted.
        /// </summary>
        private bool m_restartedTracer = false;

        /// <summary>
        /// Singleton instance of CDtImporterManager.
        /// </summary>
        private static CDtImporterManager s_instance = null;
        
        /// <summary>
        /// Dictionary of IDtConnectionManager list.
        /// </summary>
        private IDictionary<string, Selnevel.elroVo.DMS.IDtConnectionManager> m_dictConnectionManager;

        /// <summary>
        /// List of device filter setting.
        /// </summary>
        private IList<CDtFilterSetting> m_filterSettings;

        /// <summary>
        /// Owner window for getting data base.
        /// </summary>
        private Window m_ownderWindow;

        /// <summary>
        /// bool that check for this instance is disposed or not.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// bool that check Save ErrorDeviceLog done or not
        /// </summary>
        private bool m_isDoneSaveErrorDeviceLog = false;

        /// <summary>
        /// Lock object.
        /// </summary>
        private object m_lockObj = new object();

        /// <summary>
        /// Bool that indicate enable upload or not.
        /// </summary>
        private bool m_isEnableUpload = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        private CDtImporterManager()
        {
        }

        #endregion

        #region Property
        /// <summary>
        /// Singleton instance of CDtImporterManager.
        /// </summary>
        public static CDtImporterManager Instance
        {
            get
            {
                // Created lazily on first access. Shutdown sets s_instance back to null, so the
                // next access after a shutdown builds a fresh manager with m_disposed false and
                // m_isEnableUpload true again.
                if (s_instance == null)
                {
                    s_instance = new CDtImporterManager();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Get iDtConnectionManager.
        /// </summary>
        /// <param name="i_libraryParh">Importing jobs destination dataBase.</param>
        /// <returns>instance of iDtConnectionManager</returns>
        [CLSCompliant(false)]
        public Selnevel.elroVo.DMS.IDtConnectionManager GetConnectionManager(string i_libraryParh)
        {
            Selnevel.elroVo.DMS.IDtConnectionManager connectionManager = null;
            // Returns null when no dictionary was stored or when it is empty. The single-argument
            // Initialize never stores a dictionary.
            if (m_dictConnectionManager != null && m_dictConnectionManager.Count > 0)
            {
                if (string.IsNullOrEmpty(i_libraryParh))
                {
                    // With no library path, the first key the dictionary enumerates is used. For a
                    // dictionary with one entry this is that entry; with several entries it
                    // depends on the dictionary's enumeration order.
                    foreach (string key in m_dictConnectionManager.Keys)
                    {
                        connectionManager = m_dictConnectionManager[key];
                        break;
                    }
                }
                else
                {
                    // A library path that is not a key is not handled here, and the IDictionary
                    // indexer throws KeyNotFoundException for a missing key.
                    connectionManager = m_dictConnectionManager[i_libraryParh];
                }
            }
            return connectionManager;
        }

        /// <summary>
        /// Get device filter setting list.
        /// </summary>
        /// <returns>List of device filter setting</returns>
        public IList<CDtFilterSetting> FilterSettings
        {
            get { return m_filterSettings; }
        }

        /// <summary>
        /// Get owner window.
        /// </summary>
        /// <returns>owner window</returns>
        public Window OwnerWindow
        {
            get { return m_ownderWindow; }
        }

        /// <summary>
        /// Bool that indicate enable upload data or not.
        /// </summary>
        public bool IsEnableUpload
        {
            get { return m_isEnableUpload; }
            // Setting this before the four-argument Initialize chooses the mode, but the
            // single-argument overload overrides it to false. Changing it after Initialize does
            // not create or remove the updater. The status, error and completion handlers read it
            // on every call.
            set { m_isEnableUpload = value; }
        }

        /// <summary>
        /// Gets property value of RestartedTracer
        /// </summary>
        /// <returns>Property value of RestartedTracer (bool).</returns>
        public bool RestartedTracer
        {
            get { return m_restartedTracer; }
            set { m_restartedTracer = value; }
        }

        /// <summary>
        /// Gets property value of IsDoneSaveErrorDeviceLog
        /// </summary>
        /// <returns>Property value of IsDoneSaveErrorDeviceLog (bool).</returns>
        public bool IsDoneSaveErrorDeviceLog
        {
            get { return m_isDoneSaveErrorDeviceLog; }
            // A caller can reset this to false so that traceErrorNotificationEventHandler saves
            // the error-device log again.
            set { m_isDoneSaveErrorDeviceLog = value; }
        }
        #endregion

        #region Event

        /// <summary>
        /// Caused when import one job.
        /// </summary>
        public event EventHandler<CDtImportEventArgs> ImportJobEvent;


        /// <summary>
        /// Caused when uploaded to server DB.
        /// </summary>
        public event EventHandler<CDtHistoryEventArgs> HistoryEvent;

        #endregion

        #region Method

        /// <summary>
        /// Initialize importer.
        /// </summary>
        /// <param name="i_settingFolderPath">Directory path importer workspace.</param>
        public void Initialize(string i_settingFolderPath)
        {
            try
            {
                // The method name is read through reflection for the log entry. The finally block
                // writes the matching end entry even if initialization throws.
                CDtImporterConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The flag must be cleared before delegating, because the four-argument overload
                // and the worker thread both read it. With it false, no connection managers,
                // filters, owner window or wait list are stored, no updater is created, and
                // initialize() sweeps the Import workspace instead.
                m_isEnableUpload = false;
                this.Initialize(i_settingFolderPath, null, null, null);
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initialize importer.
        /// </summary>
        /// <param name="i_settingFolderPath">Directory path importer workspace.</param>
        /// <param name="i_window">Owner Window.</param>
        /// <param name="i_dictConnectionManager">Dictionary of IDtConnectionManager list.</param>
        /// <param name="i_filterSettings">List of device filter setting.</param>
        [CLSCompliant(false)]
        public void Initialize(string i_settingFolderPath, Window i_window, IDictionary<string, Selnevel.elroVo.DMS.IDtConnectionManager> i_dictConnectionManager, IList<CDtFilterSetting> i_filterSettings)
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A disposed manager stays unusable: Initialize starts no new thread. Only
                // Shutdown, followed by a new Instance access, gives a manager that can run again.
                if (m_disposed)
                {
                    CDtImporterConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                    return;
                }

                // Captures the dispatcher of the calling thread. ImportJobEvent and HistoryEvent
                // are later raised through it, so Initialize should be called on the thread whose
                // subscribers expect those events.
                m_ownerDispatcher = Dispatcher.CurrentDispatcher;
                // The three derived folders share one root. For a settings folder of C:\S they are
                // C:\S\Import, C:\S\Import\Upload and C:\S\Import\History.
                m_importFolderPath = i_settingFolderPath + Path.DirectorySeparatorChar + @"Import";
                m_uploadFolderPath = i_settingFolderPath + Path.DirectorySeparatorChar + @"Import" + Path.DirectorySeparatorChar + @"Upload";
                m_historyFolderPath = i_settingFolderPath + Path.DirectorySeparatorChar + @"Import" + Path.DirectorySeparatorChar + @"History";

                // These values are only stored in upload mode. After the single-argument overload,
                // GetConnectionManager, FilterSettings and OwnerWindow keep whatever they held
                // before, which is null on a fresh instance, and no wait list is created.
                if (m_isEnableUpload)
                {
                    m_dictConnectionManager = i_dictConnectionManager;
                    m_filterSettings = i_filterSettings;
                    m_ownderWindow = i_window;
                    m_updateWaitList = new List<Selnevel.elroVo.JobManager.Trace.CDtFaxSendJobInfo>();
                }

                // All monitor and worker setup happens on this new thread, so Initialize returns
                // before monitoring starts. Handlers for ImportJobEvent and HistoryEvent must be
                // attached before this point. initialize() forwards importer and updater events
                // only if a handler already exists when it reaches those checks.
                m_manageThread = new Thread(manageImporter);
                m_manageThread.SetApartmentState(ApartmentState.STA);
                // Together with the dispatcher loop in manageImporter, STA gives the thread a
                // message pump. Being a background thread, it does not keep the process alive if
                // Shutdown is never called.
                m_manageThread.IsBackground = true;
                m_manageThread.Start();
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// Finalize.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Dispose runs first, so the monitors and workers are stopped and m_disposed is
                // set before the thread that created them is aborted. The abort surfaces as
                // ThreadAbortException inside Dispatcher.Run, where manageImporter catches and
                // logs it.
                this.Dispose();

                if (m_manageThread != null)
                {
                    m_manageThread.Abort();
                    m_manageThread = null;
                }
                // Clearing the singleton makes the next Instance access create a new manager. This
                // is needed because a disposed manager refuses any further Initialize.
                s_instance = null;
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Check for empty update list and request uploading to database if exist.
        /// </summary>
        public void UpdateWaitList()
        {
            // Lets the owner retry entries that are still waiting, for example ones queued while
            // the updater was busy. Nothing happens when upload mode is off.
            if (m_isEnableUpload && m_updateWaitList != null && m_updateWaitList.Count > 0)
            {
                CDtImporterConstants.Logger.LogComment(2, "UpdateWaitList:  m_updateWaitList.Count=[{0}]", m_updateWaitList.Count);
                this.updateJobInfo();
            }
        }

        #endregion

        #region Private Method
        /// <summary>
        /// Manage importer. This method is for making importer initialization thread.
        /// </summary>
        private void manageImporter()
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Stored before initialize(), so work queued from other threads has a target.
                // Until this line runs, m_threadDispatcher is null.
                m_threadDispatcher = Dispatcher.CurrentDispatcher;

                // All monitors and workers are created here on the manage thread. The dispatcher
                // captured above is the one that later BeginInvoke calls from the watcher, status
                // and error handlers run on.
                this.initialize();

                //subscribe this thread to message dispatch.
                Dispatcher.Run();
            }
            catch (ThreadAbortException)
            {
                // Shutdown aborts this thread, and the abort is logged here as a normal end. On
                // the .NET Framework the runtime rethrows ThreadAbortException after the catch
                // block, so the thread still terminates.
                CDtImporterConstants.Logger.LogComment(1, "Importer main thread abort.");
            }
            catch (Exception e)
            {
                // Any other exception, from setup or from queued work, ends the dispatcher loop
                // and the thread after being logged.
                CDtImporterConstants.Logger.LogErrorException(e);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initialize thread trigger.
        /// </summary>
        private void initialize()
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The guard makes the SessionEnding subscription happen once per instance. Dispose
            // removes the subscription and resets the field.
            if (m_sesionEndingEventHandler == null)
            {
                m_sesionEndingEventHandler = new SessionEndingEventHandler(sessionEndingEventHandler);
                SystemEvents.SessionEnding += m_sesionEndingEventHandler;
            }

            // In upload mode only, the updater sends ended jobs to the server, and the trace
            // manager's status and error events feed the wait list and the error-device log.
            if (m_isEnableUpload)
            {
                //Instance of FaxSendHistoryUpdater.
                m_updater = new CDtFaxSendHistoryUpdater(m_uploadFolderPath);
                m_updater.WorkerSupportsCancellation = true;
                m_updaterWorkerCompletedEventHandler = new RunWorkerCompletedEventHandler(updateCompletedEventHandler);
                m_updater.RunWorkerCompleted += m_updaterWorkerCompletedEventHandler;

                // HistoryUpdatededEvent is forwarded only if HistoryEvent already has a subscriber
                // at this moment. A handler added to HistoryEvent later is never wired to the
                // updater.
                if (this.HistoryEvent != null)
                {
                    m_importerHistoryUpdatedEventHandler = new EventHandler<CDtHistoryEventArgs>(importerHistoryUpdatedHandler);
                    m_updater.HistoryUpdatededEvent += m_importerHistoryUpdatedEventHandler;
                }

                //add job status event handler 
                Selnevel.elroVo.JobManager.Trace.CDtJobTraceManager jobTraceManager = Selnevel.elroVo.JobManager.Trace.CDtJobTraceManager.GetInstance();
                // The handler queues its work onto this manage thread's dispatcher, whichever
                // thread raises the status event.
                jobTraceManager.FaxJobStatusEvent += new EventHandler<Trace.CDtJobStatusEventArgs>(faxJobStatusChangedEventHandler);

                //add error notification event handler 
                jobTraceManager.TraceErrorNotificationEvent += new EventHandler<EventArgs>(traceErrorNotificationEventHandler);
            }
            else
            {
                //sweep folder.
                this.cleanUploadFolder();
            }

            //Completed event handler for CDtFaxSendHistoryImporter thread.
            m_importer = new CDtFaxSendHistoryImporter(m_uploadFolderPath, m_historyFolderPath);
            // Cancellation support is required because sessionEndingEventHandler and Dispose call
            // CancelAsync. BackgroundWorker throws InvalidOperationException from CancelAsync when
            // WorkerSupportsCancellation is false.
            m_importer.WorkerSupportsCancellation = true;
            m_importerWorkerCompletedEventHandler = new RunWorkerCompletedEventHandler(importerRunWorkerCompletedHandler);
            m_importer.RunWorkerCompleted += m_importerWorkerCompletedEventHandler;
            
            // As with the updater, the relays to ImportJobEvent and HistoryEvent are wired only if
            // the owner subscribed before this thread reached here.
            if (this.ImportJobEvent != null)
            {
                m_importer.ImportJobEvent += new EventHandler<CDtImportEventArgs>(importerJobEventHandler);
            }

            if (this.HistoryEvent != null)
            {
                m_importerHistoryUploadedEventHandler = new EventHandler<CDtHistoryEventArgs>(importerHistoryUploadedHandler);
                m_importer.HistoryUploadedEvent += m_importerHistoryUploadedEventHandler;
            }

            //Registry checker.
            m_registryMonitor = new CDtRegistryMonitor(RegistryHive.CurrentUser, registryKey);
            m_registryMonitor.RegChanged += new EventHandler<CDtRegistryChangedArgs>(registryChangedEventHandler);
            // The monitor is started before the first read of the path. Any later change to the
            // key reaches registryChangedEventHandler, which rereads the path and rebuilds the
            // watchers.
            m_registryMonitor.StartAsync();

            //get job history path and watching new history file.
            m_jobHistoryPath = getJobHistoryPath();
            // If the JobHistoryPath value is missing or empty, only the registry monitor runs.
            // registryChangedEventHandler starts watching once the value appears.
            if (!string.IsNullOrEmpty(m_jobHistoryPath))
            {
                //Create polling monitor.
                m_pollingMonitor = new CDtPollingMonitor(this.m_historyFJHPath);
                m_pollingMonitor.Updated += new EventHandler(pollingUpdatedEventHandler);
                m_pollingMonitor.Start(m_jobHistoryPath);
                
                //start watcher.
                startWatcher();
                

                //confirm history file on job history path for watching.
                startImport(false);
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Get job history path from regstry.
        /// </summary>
        /// <returns>If exist path from registry, return path, but not exist, return null. 
        /// If job history path has been no setting, return empty string.</returns>
        private static string getJobHistoryPath()
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            string historyPath = null;
            try
            {
                // Returns null when the key or the value does not exist, and otherwise the value's
                // ToString. An empty registry string therefore returns an empty string. Callers
                // test with IsNullOrEmpty, so both cases mean no path.
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(registryKey);
                if (regKey != null)
                {
                    Object valueObj = regKey.GetValue("JobHistoryPath");
                    if (valueObj != null)
                    {
                        historyPath = valueObj.ToString();
                    }
                }
            }
            catch (IOException e)
            {
                // Only these four exception types are caught and logged, and the method then
                // returns whatever path was set before the exception, which is null. Any other
                // exception type propagates to the caller.
                CDtImporterConstants.Logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                CDtImporterConstants.Logger.LogErrorException(e);
            }
            catch (ObjectDisposedException e)
            {
                CDtImporterConstants.Logger.LogErrorException(e);
            }
            catch (System.Security.SecurityException e)
            {
                CDtImporterConstants.Logger.LogErrorException(e);
            }
            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            return historyPath;
        }

        /// <summary>
        /// Start file importer.
        /// </summary>
        /// <param name="i_isNewCreated">Check history file would be created new.</param>
        private void startImport(bool i_isNewCreated)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_isNewCreated=[{0}]", i_isNewCreated.ToString());
            if (m_importer != null)
            {
                // A BackgroundWorker cannot start again while busy; RunWorkerAsync would throw
                // InvalidOperationException. A trigger that arrives during a run is therefore
                // recorded in IsWaiting instead of starting a second run.
                if (!m_importer.IsBusy)
                {
                    // A watcher that is not watching is rebuilt once. If it still is not watching
                    // afterwards, this trigger is dropped and no import starts.
                    if (!m_watcher.IsWatching)
                    {
                        startWatcher();
                    }
                    if (m_watcher.IsWatching)
                    {
                        // The importer reads from the watcher's MonitorPath. The boolean reaches
                        // the worker's DoWork handler as its argument.
                        m_importer.TargetFolder = m_watcher.MonitorPath;
                        m_importer.RunWorkerAsync(i_isNewCreated);
                    }
                }
                else
                {
                    m_importer.IsWaiting = true;
                }
            }
            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Start watcher.
        /// </summary>
        private void startWatcher()
        {
            //import watcher
            if (m_watcher != null)
            {
                // The old watcher is disposed before a new one is created, so only one watcher
                // instance is held and subscribed to Updated.
                m_watcher.Dispose();
                m_watcher = null;
            }

            m_watcher = new CDtFaxSendHistoryWatcher();
            m_watcher.Updated += new EventHandler<FileSystemEventArgs>(watcherUpdatedHandler);
            // Watches the path held in m_jobHistoryPath, so callers set that field before calling
            // here.
            m_watcher.Start(m_jobHistoryPath);
        }

        /// <summary>
        /// Start updating update wait list.
        /// </summary>
        private void updateJobInfo()
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // If the updater is busy, nothing starts. The jobs stay in m_updateWaitList until a
            // later call from the status handler or UpdateWaitList.
            if (m_isEnableUpload && m_updater != null && (!m_updater.IsBusy))
            {
                // A copy is handed over, so the updater works on a fixed snapshot while the status
                // handler keeps appending to the shared list. Sent entries are removed from the
                // shared list in updateCompletedEventHandler.
                m_updater.JobInfoList = new List<Selnevel.elroVo.JobManager.Trace.CDtFaxSendJobInfo>(m_updateWaitList);
                m_updater.RunWorkerAsync();
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        
        #region Event Handler
        /// <summary>
        /// Registry changed event handler.
        /// </summary>
        /// <param name="sender">Message watching the registry key changed.</param>
        /// <param name="e">Checker that job history path value has changed or not.</param>
        private void registryChangedEventHandler(object sender, CDtRegistryChangedArgs e)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Monitors can still raise events while Dispose runs. Returning here keeps a
                // disposed manager from recreating watchers.
                if (m_disposed)
                {
                    CDtImporterConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                    return;
                }

                bool isNewCreated = false;
                // isNewCreated is true only for an Add change when no path was known before.
                // Example: on a first run with no JobHistoryPath, the value is then added, giving
                // true. If the value is later changed from one folder to another, the result is
                // false, because m_jobHistoryPath was not empty.
                if (e != null && e.ChangedType == DtRegistryChangedType.Add && string.IsNullOrEmpty(m_jobHistoryPath))
                {
                    isNewCreated = true;
                }
                
                // The path is reread from the registry rather than taken from the event args. If
                // the value was deleted or emptied, nothing below runs and the existing monitors
                // stay on the old path.
                m_jobHistoryPath = getJobHistoryPath();
                
                if (!string.IsNullOrEmpty(m_jobHistoryPath))
                {
                     //Polling monitor.
                    if (m_pollingMonitor != null)
                    {
                        // The old polling monitor is disposed before it is replaced, so only the
                        // new path is polled.
                        m_pollingMonitor.Dispose();
                        m_pollingMonitor = null;
                    }

                    m_pollingMonitor = new CDtPollingMonitor(this.m_historyFJHPath);
                    m_pollingMonitor.Updated += new EventHandler(pollingUpdatedEventHandler);
                    m_pollingMonitor.Start(m_jobHistoryPath);

                    // The watcher is rebuilt before the import starts, so startImport reads the
                    // new MonitorPath.
                    startWatcher();
                    
                    //start import history.
                    startImport(isNewCreated);
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CDtmporterManager monitoring event Handler.
        /// </summary>
        /// <param name="sender">watcher.</param>
        /// <param name="e">event.</param>
        private void watcherUpdatedHandler(object sender, FileSystemEventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
 
            if (m_disposed)
            {
                CDtImporterConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                return;
            }

            // BeginInvoke queues the import onto the manage thread and returns at once, so
            // startImport runs there rather than on the watcher's callback thread.
            m_threadDispatcher.BeginInvoke(new Action<bool>(this.startImport), false);
            
            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Polling monitor.
        /// </summary>
        /// <param name="sender">Polling monitor</param>
        /// <param name="e">Event args.</param>
        private void pollingUpdatedEventHandler(object sender, EventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
          
            if (m_disposed)
            {
                CDtImporterConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                return;
            }
            
            // Unlike the watcher path, startImport is called directly on whatever thread raises
            // the polling monitor's Updated event.
            startImport(false);

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Thread worker for import completed event.
        /// </summary>
        /// <param name="sender">message host.</param>
        /// <param name="e">Event argument.</param>
        private void importerRunWorkerCompletedHandler(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Only cancellation is logged. This handler does not read Result or Error, and it
            // starts no new import.
            if (e != null && e.Cancelled)
            {
                CDtImporterConstants.Logger.LogWarning("Worker procedure is cancelled. e.Cancelled=[{0}] at {1}", e.Cancelled.ToString(), System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Thread worker for update completed event.
        /// </summary>
        /// <param name="sender">message host.</param>
        /// <param name="e">Event argument.</param>
        private void updateCompletedEventHandler(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // This handler is attached only in upload mode, and the flag is checked again here
            // because m_updateWaitList is created only in upload mode.
            if (m_isEnableUpload)
            {
                List<CDtFaxSendJobInfo> updatedJobs = null;

                if (m_disposed)
                {
                    CDtImporterConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                    return;
                }

                if (e != null)
                {
                    // The updater's Result is taken as the list of jobs it sent. A value of any
                    // other type, or null, leaves the wait list unchanged.
                    updatedJobs = e.Result as List<CDtFaxSendJobInfo>;

                    if (updatedJobs != null && updatedJobs.Count > 0)
                    {
                        //Remove updated job from m_updateWaitList.
                        lock (m_lockObj)
                        {
                            // The lock is the same one the status handler holds while appending,
                            // so removals and additions do not interleave.
                            foreach (CDtFaxSendJobInfo updatedJob in updatedJobs)
                            {
                                // Jobs are matched by TrackingID, ignoring case: an updated job
                                // with ab12 removes a waiting job with AB12. Waiting entries with
                                // an empty TrackingID never match and remain. Find returns only
                                // the first match, so two waiting entries with the same ID need
                                // two updated jobs to clear both.
                                CDtFaxSendJobInfo targetJob = m_updateWaitList.Find(
                                    delegate(CDtFaxSendJobInfo job)
                                    {
                                        //Since JHDID is reset at DMS.Core, it is impossible to control with JHDID. Ignore it.
                                        return (!string.IsNullOrEmpty(job.TrackingID) && updatedJob.TrackingID.Equals(job.TrackingID, StringComparison.OrdinalIgnoreCase));
                                    }
                                );
                                if (targetJob != null)
                                {
                                    CDtImporterConstants.Logger.LogComment(2, "Remove WaitList.  job.JHDID=[{0}], job.TrackingID=[{1}], job.PrinterName=[{2}]", targetJob.JHDID, targetJob.TrackingID, targetJob.FileName);
                                    m_updateWaitList.Remove(targetJob);
                                }
                            }
                        }
                    }

                    // A cancelled run logs a warning and returns without writing the
                    // end-of-function log entry.
                    if (e.Cancelled)
                    {
                        CDtImporterConstants.Logger.LogWarning("Worker procedure is cancelled. e.Cancelled=[{0}] at {1}", e.Cancelled.ToString(), System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                        return;
                    }
                }
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Importer import job event handler.
        /// Invoke owner.
        /// </summary>
        /// <param name="sender">Importer.</param>
        /// <param name="e">Import job event args.</param>
        private void importerJobEventHandler(object sender, CDtImportEventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (this.ImportJobEvent != null)
            {
                Action action = () => { this.ImportJobEvent(this, e); };
                // Invoke is synchronous: the importer's thread waits until every owner handler has
                // returned, so job events reach the owner one at a time and in order. Dispose
                // pumps the owner dispatcher while waiting for the importer for this reason.
                m_ownerDispatcher.Invoke(action);
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        
        /// <summary>
        /// Importer history upload event handler.
        /// Invoke owner.
        /// </summary>
        /// <param name="sender">Importer.</param>
        /// <param name="e">Uploaded history event args.</param>
        private void importerHistoryUploadedHandler(object sender, CDtHistoryEventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_args=[{0}]", e.ToString());

            if (this.HistoryEvent != null)
            {
                Action action = () => { this.HistoryEvent(this, e); };
                // BeginInvoke returns at once, so history notices do not hold up the importer. The
                // event args object is captured by the lambda and delivered later.
                m_ownerDispatcher.BeginInvoke(action);
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Importer history updated event handler.
        /// Invoke owner.
        /// </summary>
        /// <param name="sender">Importer.</param>
        /// <param name="e">Updated history event args.</param>
        private void importerHistoryUpdatedHandler(object sender, CDtHistoryEventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_args=[{0}]", e.ToString());

            if (this.HistoryEvent != null)
            {
                Action action = () => { this.HistoryEvent(this, e); };
                // Updater history notices reach owners the same way as importer notices, through
                // the same HistoryEvent.
                m_ownerDispatcher.BeginInvoke(action);
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// FaxJobStatusChanged Event Handler for moification JobHistoryInfo.FJH.
        /// </summary>
        /// <param name="sender">Importer.</param>
        /// <param name="e">Event args.</param>
        private void faxJobStatusChangedEventHandler(object sender, CDtJobStatusEventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (m_isEnableUpload)
            {
                if (m_disposed)
                {
                    CDtImporterConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                    return;
                }

                // Filtering and queuing run on the manage thread through BeginInvoke, so the wait
                // list is appended to and updateJobInfo is started from that thread, whatever
                // thread raised the status event.
                Action action = () =>
                {
                    // A null event or a null job array produces no work.
                    if (e != null && e.Jobs != null)
                    {
                        //Collect updated target from updated job array. Because targetting only job has been ended.
                        IList<CDtFaxSendJobInfo> updateJobs = new System.Collections.ObjectModel.Collection<CDtFaxSendJobInfo>();
                        foreach (CDtFaxSendJobInfo job in e.Jobs)
                        {
                            // Only jobs that have ended are queued for the server update. For
                            // example, an event with three jobs, one Completed, one Error and
                            // one in any other state, adds two entries.
                            if (job.JobState == DtJobState.Completed ||
                                job.JobState == DtJobState.Error ||
                                job.JobState == DtJobState.Canceled)
                            {
                                updateJobs.Add(job);
                            }
                        }

                        //Check list count.
                        if (updateJobs.Count > 0)
                        {
                            // There is no duplicate check here, so a job reported as ended in two
                            // separate events is queued twice.
                            lock (m_lockObj)
                            {
                                foreach (CDtFaxSendJobInfo updateJob in updateJobs)
                                {
                                    CDtImporterConstants.Logger.LogComment(2, "Add WaitList.  job.JHDID=[{0}], job.TrackingID=[{1}], job.PrinterName=[{2}]", updateJob.JHDID, updateJob.TrackingID, updateJob.FileName);
                                    m_updateWaitList.Add(updateJob);
                                }

                                //In remain data, update to server DB.
                                if (m_updateWaitList != null && m_updateWaitList.Count > 0)
                                {
                                    // After appending, an update is requested. If the updater is
                                    // busy, the new entries wait for a later trigger.
                                    this.updateJobInfo();
                                }
                            }
                        }
                    }
                };
                m_threadDispatcher.BeginInvoke(action);
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// TraceErrorNotification Event Handler.
        /// </summary>
        /// <param name="sender">Importer.</param>
        /// <param name="e">Event args.</param>
        private void traceErrorNotificationEventHandler(object sender, EventArgs e)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
           
            if (m_isEnableUpload)
            {
                if(m_disposed)
                {
                    CDtImporterConstants.Logger.LogComment(2, "m_disposed is true. => return.");
                    return;
                }

                Action action = () =>
                {
                    // The error-device log is saved at most once per manager unless a caller
                    // resets IsDoneSaveErrorDeviceLog. The flag is set even when the file already
                    // existed and nothing was written.
                    if (!m_isDoneSaveErrorDeviceLog)
                    {
                        // An existing notification file is never overwritten here.
                        if (!System.IO.File.Exists(CDtFaxSendHistoryErrorDeviceLog.ErrorDeviceLogNotificationFilePath))
                        {
                            CDtImporterConstants.Logger.LogError("Save {0}.", "ErrorDeviceLogNotification.xml");
                            CDtFaxSendHistoryErrorDeviceLog.Save();
                        }
                        m_isDoneSaveErrorDeviceLog = true;
                    }
                };
                // Queued to the manage thread like the status work, so within this handler the
                // flag is read and set on that one thread.
                m_threadDispatcher.BeginInvoke(action);
            }

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// OS's SessionEnding Event Handler.
        /// </summary>
        /// <param name="sender">SystemEvents.</param>
        /// <param name="e">Event args.</param>
        private void sessionEndingEventHandler(object sender, SessionEndingEventArgs e)
        {
            // A null argument is ignored before anything is logged.
            if (e == null)
            {
                return;
            }
            
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, "e.Reason=[{0}]", e.Reason.ToString());

            if (m_importer != null)
            {
                CDtImporterConstants.Logger.LogComment(2, "m_importer.CancelAsync().");
                // Cancellation is only requested here. This handler does not wait for either
                // worker to stop and disposes nothing, so the workers may still be running when it
                // returns.
                m_importer.CancelAsync();
            }
            
            if (m_isEnableUpload && m_updater != null)
            {
                CDtImporterConstants.Logger.LogComment(2, "m_updater.CancelAsync().");
                m_updater.CancelAsync();
            }
            
            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The log is flushed last, so the cancellation messages above are written out before
            // the session closes.
            Selnevel.iW.Common.Library.Log.CIwLogManager.LogForceFlush();
        }
        
        /// <summary>
        /// Clean upload folder.
        /// </summary>
        private void cleanUploadFolder()
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // These three names are deleted from the Upload folder before the folders themselves.
            // A delete that still fails after its retries is only logged, and the next step runs
            // anyway.
            string backup1 = m_uploadFolderPath + Path.DirectorySeparatorChar + @"FaxJobInfoList.xml";
            string backup2 = m_uploadFolderPath + Path.DirectorySeparatorChar + @"FaxJobInfoList_bak.xml";
            string xmlPath = m_uploadFolderPath + Path.DirectorySeparatorChar + @"JobHistoryInfo.FJH";
            
            deleteFileOrDirectory(backup1, false);
            deleteFileOrDirectory(backup2, false);
            // After this last file, folders are removed from inner to outer: History, then Upload,
            // then Import. Import's recursive delete also takes anything the earlier steps left
            // behind.
            deleteFileOrDirectory(xmlPath, false);

            //delete temp xml file.
            deleteFileOrDirectory(m_historyFJHPath, false);

            //sweep history folder. after trying to sweep, if left file return to import folder.
            deleteFileOrDirectory(m_historyFolderPath, true);         

            //sweep upload folder.
            deleteFileOrDirectory(m_uploadFolderPath, true);
            
            //sweep import folder. if left history folder.
            deleteFileOrDirectory(m_importFolderPath, true);

            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Delete file or directory.
        /// </summary>
        /// <param name="i_path">File or directory path.</param>
        /// <param name="i_isDirectory">bool that indicate i_path is directory or file.</param>
        private static void deleteFileOrDirectory(string i_path, bool i_isDirectory)
        {
            CDtImporterConstants.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_path=[{0}], i_isDirectory=[{1}]", i_path, i_isDirectory.ToString());

            bool isSuccess = false;
            // A retryCount of 5 with an inclusive loop bound gives up to six attempts. With
            // sleepTime at 10, each failed attempt before the last sleeps 10 ms, for at most 50 ms
            // in total.
            int retryCount = 5;
            int sleepTime = 10;
            for (int i = 0; i <= retryCount; i++)
            {
                try
                {
                    if (i_isDirectory)
                    {
                        // A path that does not exist counts as success, so an already removed file
                        // or folder takes one pass.
                        if (Directory.Exists(i_path))
                        {
                            // The delete is recursive, removing the directory and everything under
                            // it.
                            Directory.Delete(i_path, true);
                        }
                    }
                    else
                    {
                        if (File.Exists(i_path))
                        {
                            File.Delete(i_path);
                        }
                    }
                    isSuccess = true;
                    //Normal processing done.Leave loop.
                    break;
                }
                catch (Exception e)
                {
                    // Example: if the first two attempts throw and the third succeeds, the method
                    // sleeps twice, logs retry counts 1 and 2, and ends with isSuccess true. If
                    // all six attempts throw, the last exception is swallowed.
                    if (i < retryCount)
                    {
                        //Although an error appeared, before the last time, Sleep and retry.
                        System.Threading.Thread.Sleep(sleepTime);
                        CDtImporterConstants.Logger.LogComment(2, "Sleep retry-count={0} : method={1} : ex={2} : message={3}", (i + 1).ToString(CultureInfo.CurrentUICulture), System.Reflection.MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    }
                    else
                    {
                        //Error with final and retention processing. Leave loop.
                        break;
                    }
                }
            }
            // No exception escapes this method. A final failure shows only as isSuccess=[False] in
            // this log line.
            CDtImporterConstants.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name, "isSuccess=[{0}]", isSuccess.ToString());
        }

        #endregion

        #endregion

        #region IDisposable メンバ
        /// <summary>
        /// Destructor.
        /// </summary>
        ~CDtImporterManager()
        {
            // The finalizer passes false, which only marks the instance disposed. Managed members
            // are left alone because they may already have been finalized.
            Dispose(false);
        }
        
        /// <summary>
        /// Finalize this instance.
        /// </summary>
        /// <param name="disposing">Is disposing or not</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                CDtImporterConstants.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Set before teardown, so callbacks that still arrive see the flag and return
                // early. A second Dispose call does nothing.
                m_disposed = true;

                if (disposing)
                {
                    if (m_sesionEndingEventHandler != null)
                    {
                        // SystemEvents is a static event source, so leaving the handler attached
                        // would keep this instance reachable.
                        SystemEvents.SessionEnding -= m_sesionEndingEventHandler;
                        m_sesionEndingEventHandler = null;
                    }

                    // Watcher
                    if (m_watcher != null)
                    {
                        // The watcher, registry monitor and polling monitor are stopped before the
                        // workers, so no new import is triggered while the importer is being
                        // cancelled.
                        m_watcher.Dispose();
                        m_watcher = null;
                    }

                    // Registry Monitor
                    if (m_registryMonitor != null)
                    {
                        m_registryMonitor.Dispose();
                        m_registryMonitor = null;
                    }

                    // Polling Monitor
                    if (m_pollingMonitor != null)
                    {
                        m_pollingMonitor.Dispose();
                        m_pollingMonitor = null;
                    }

                    //Importer
                    if (m_importer != null)
                    {
                        // The completion and history relays are detached first, so an importer run
                        // that ends during shutdown produces no HistoryEvent.
                        m_importer.RunWorkerCompleted -= m_importerWorkerCompletedEventHandler;

                        if (this.m_importerHistoryUploadedEventHandler != null)
                        {
                            this.m_importer.HistoryUploadedEvent -= this.m_importerHistoryUploadedEventHandler;
                            this.m_importerHistoryUploadedEventHandler = null;
                        }
                        //CancelAsyncを複数回呼ぶと、アプリケーションがハングする。
                        //RunWorkerCompletedイベントが発生するまで、ループしながら、 CancelAsyncを呼ぶ。
                        bool isBusy = false;
                        // The loop spins without sleeping until IsBusy turns false. isBusy limits
                        // CancelAsync to one call and records, for the log line, that a wait
                        // happened.
                        while (m_importer.IsBusy)
                        {
                            if (!isBusy)
                            {
                                m_importer.CancelAsync();
                                isBusy = true;
                            }
                            // On the owner thread, pending owner work such as a waiting
                            // ImportJobEvent call is processed so the importer can finish.
                            if (m_ownerDispatcher != null && m_ownerDispatcher.CheckAccess())
                            {
                                // When Dispose runs on the owner's thread, Invoke at Background
                                // priority on that same dispatcher first runs queued items of
                                // equal or higher priority. This includes the synchronous
                                // ImportJobEvent call the importer may be blocked in. On any other
                                // thread the loop only spins.
                                m_ownerDispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
                            }
                        }
                        if (isBusy)
                        {
                            CDtImporterConstants.Logger.LogComment(2, "Importer is busy. waited.");
                        }
                        // The worker is disposed only after it has stopped running.
                        this.m_importer.Dispose();
                        this.m_importer = null;
                    }

                    if (m_isEnableUpload)
                    {
                        //Tracer
                        Selnevel.elroVo.JobManager.Trace.CDtJobTraceManager jobTracer = Selnevel.elroVo.JobManager.Trace.CDtJobTraceManager.GetInstance();
                        // The trace manager instance is disposed here, so its status and error
                        // events end together with this manager's upload mode.
                        jobTracer.Dispose();

                        //Updater
                        if (m_updater != null)
                        {
                            m_updater.RunWorkerCompleted -= m_updaterWorkerCompletedEventHandler;
                            if (this.m_importerHistoryUpdatedEventHandler != null)
                            {
                                this.m_updater.HistoryUpdatededEvent -= this.m_importerHistoryUpdatedEventHandler;
                                this.m_importerHistoryUpdatedEventHandler = null;
                            }
                            //CancelAsync複数回呼ぶとアプリハングです。
                            //RunWorkerCompletedイベントが発生するまで、ループしながら CancelAsyncを呼ぶ。
                            bool isBusy = false;
                            // This loop spins until the updater's IsBusy turns false, without
                            // pumping any dispatcher. isBusy only marks that a wait took place,
                            // for the log line.
                            while (m_updater.IsBusy)
                            {
                                m_updater.CancelAsync();
                                if (!isBusy)
                                {
                                    isBusy = true;
                                }
                            }
                            if (isBusy)
                            {
                                CDtImporterConstants.Logger.LogComment(2, "Updater is busy. waited.");
                            }
                            this.m_updater.Dispose();
                            this.m_updater = null;
                        }

                        if (m_updateWaitList != null)
                        {
                            // Jobs the updater has not yet reported as sent are discarded from
                            // memory here.
                            m_updateWaitList.Clear();
                        }
                    }
                    else
                    {
                        // When upload is off, the Import workspace is swept again on shutdown,
                        // matching the sweep done at startup.
                        cleanUploadFolder();
                    }
                    // This line is reached only after m_disposed is set, so the handlers that use
                    // m_threadDispatcher return before touching it.
                    m_threadDispatcher = null;
                }

                CDtImporterConstants.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion IDisposable メンバ

        #region IDisposable メンバ

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            // SuppressFinalize stops the finalizer from calling Dispose(false) after the full
            // cleanup has already run.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
