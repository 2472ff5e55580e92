/*
 * Coordinates change monitoring for one directory item in the browser view model. Initialize
 * stores the directory and its folder type, empties both acquire queues, and, depending on
 * CanPolling and CanFileSystemWatcher, starts the general poller, an event monitor and, for fax
 * library folders, a separate fax library poller. The pollers and acquire managers are created on
 * first property access and receive either this manager or the logic view model. The update
 * methods pick a business worker type from the stored folder type, fetch that worker from the
 * navigation pane plug-in manager by the directory's plug-in name, and run it synchronously.
 * Initialize must run before the update and event methods, because the folder type it stores
 * decides which worker, if any, is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    #region Class definition of the CDtViewMonitorManager.
    /// <summary>
    /// Class that manages the monitoring of the view
    /// </summary>
    public class CDtViewMonitorManager : IDisposable
    {
        #region Members.

        #region Private
        /// <summary>
        /// Set once Dispose(bool) has run, so later Dispose calls skip the teardown; Shutdown does
        /// not set it.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// Null until the ViewMonitorPolling property is first read; Dispose, Shutdown and
        /// RequestShutdown touch it only if it was created.
        /// </summary>
        private CDtViewMonitorPolling m_viewMonitorPolling;
        private CDtFaxLibraryViewMonitorPolling m_faxLibraryViewMonitorPolling;
        /// <summary>
        /// Taken from the constructor without a null check; it is passed to the acquire managers
        /// and to workers, and its PlugInManager is read by every update method, so a null value
        /// makes those methods throw NullReferenceException.
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;
        /// <summary>
        /// Set by Initialize and reset to null by Clear; AddUpdateWorkingFolder and
        /// UpdateEventMonitor read it instead of taking an argument.
        /// </summary>
        private CDtTreeItemViewModel m_directoryItemViewModel;
        private CDtViewMonitorAcquireManager m_viewMonitorAcquireManager;
        private CDtFaxLibraryViewMonitorAcqureManager m_faxLibViewMonitorAcquireManager;
        /// <summary>
        /// Chooses the worker type in every update and event method; Clear sets it to Empty, and
        /// with that value no worker is chosen.
        /// </summary>
        private DtFolderType m_folderType;
        /// <summary>
        /// Holds the worker fetched by the most recent GetUpdateItemList, GetWorkingFolderItem or
        /// GetUpdateFaxLibraryItem call, each of which replaces it. Clear cancels it and Shutdown
        /// disposes it.
        /// </summary>
        private BackgroundWorker m_backgroundWorker;
        /// <summary>
        /// Holds the worker from StartEventMonitor; StopEventMonitor and UpdateNavigationPane work
        /// through it, and Shutdown disposes it.
        /// </summary>
        private BackgroundWorker m_eventBackgroundWorker;
        /// <summary>
        /// Becomes true at the start of Dispose or Shutdown and is never reset.
        /// </summary>
        private bool m_isDisposing;
        #endregion Private

        #endregion Members.

        #region Properties.

        #region Public
        /// <summary>
        /// ViewMonitorPolling
        /// </summary>
        public CDtViewMonitorPolling ViewMonitorPolling
        {
            get
            {
                // Created on first read and given this manager. Dispose and Shutdown do not clear
                // the field, so reading the property afterwards returns the same instance instead
                // of creating a new one.
                if (this.m_viewMonitorPolling == null)
                {
                    this.m_viewMonitorPolling = new CDtViewMonitorPolling(this);
                }
                return this.m_viewMonitorPolling;
            }
        }

        /// <summary>
        /// FaxLibraryViewMonitorPolling
        /// </summary>
        public CDtFaxLibraryViewMonitorPolling FaxLibraryViewMonitorPolling
        {
            get
            {
                if (this.m_faxLibraryViewMonitorPolling == null)
                {
                    // Also created on first read, so GetUpdateFaxLibraryItem setting Interval
                    // creates this poller even if Initialize never started it.
                    this.m_faxLibraryViewMonitorPolling = new CDtFaxLibraryViewMonitorPolling(this);
                }
                return this.m_faxLibraryViewMonitorPolling;
            }
        }

        /// <summary>
        /// Directory item view model
        /// </summary>
        public CDtTreeItemViewModel DirectoryItemViewModel
        {
            get { return this.m_directoryItemViewModel; }
        }

        /// <summary>
        /// ViewMonitorAcquireManager
        /// </summary>
        public CDtViewMonitorAcquireManager ViewMonitorAcquireManager
        {
            get
            {
                if (this.m_viewMonitorAcquireManager == null)
                {
                    // Built with the logic view model from the constructor. Because the getter
                    // creates an instance whenever the field is null, the property never returns
                    // null.
                    this.m_viewMonitorAcquireManager = new CDtViewMonitorAcquireManager(this.m_logicViewModel);
                }
                return this.m_viewMonitorAcquireManager;
            }
        }

        /// <summary>
        /// FaxLibViewMonitorAcquireManager
        /// </summary>
        public CDtFaxLibraryViewMonitorAcqureManager FaxLibViewMonitorAcquireManager
        {
            get
            {
                if (this.m_faxLibViewMonitorAcquireManager == null)
                {
                    this.m_faxLibViewMonitorAcquireManager = new CDtFaxLibraryViewMonitorAcqureManager(this.m_logicViewModel);
                }
                return this.m_faxLibViewMonitorAcquireManager;
            }
        }

        /// <summary>
        /// Whether polling is possible
        /// </summary>
        public bool CanPolling { get; set; }

        /// <summary>
        /// Whether file system watching is possible
        /// </summary>
        public bool CanFileSystemWatcher { get; set; }

        /// <summary>
        /// Property determining if it is terminating CDtViewMonitorManager.
        /// </summary>
        public bool IsDisposing
        {
            // Lets pollers and callers see that teardown has begun, even before the disposal of
            // the children has finished.
            get { return this.m_isDisposing; }
        }
        #endregion Public
        #endregion Properties.

        #region Constructor/Destructor.
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtViewMonitorManager(CDtLogicViewModel i_logicViewModel)
        {
            // Nothing else is created here; pollers and managers appear only when their properties
            // are first read.
            this.m_logicViewModel = i_logicViewModel;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CDtViewMonitorManager()
        {
            // A finalizer call passes false, so only the flags are set and none of the child
            // objects are disposed from the finalizer thread.
            this.Dispose(false);
        }

        /// <summary>
        /// Release reserved resource explicitly.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is suppressed because Dispose(true) has already released everything it
            // would touch.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Private method to release resources obtained explicitly.
        /// </summary>
        /// <param name="disposing">If it's true and 
        /// it calls it from Dispose method, disposes resources obtained explicitly.</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));

                // The guard makes repeated Dispose calls log but do nothing else; the flag is set
                // even when disposing is false.
                if (!this.m_disposed)
                {
                    this.m_isDisposing = true;
                    // Only children that were actually created are disposed, because the fields
                    // are read directly rather than through the lazily creating properties.
                    if (disposing)
                    {
                        // Discards the polling thread.
                        if (this.m_viewMonitorPolling != null)
                        {
                            this.m_viewMonitorPolling.Dispose();
                        }
                        if (this.m_viewMonitorAcquireManager != null)
                        {
                            this.m_viewMonitorAcquireManager.Dispose();
                        }
                        if (this.m_faxLibViewMonitorAcquireManager != null)
                        {
                            this.m_faxLibViewMonitorAcquireManager.Dispose();
                        }
                        if (this.m_faxLibraryViewMonitorPolling != null)
                        {
                            this.m_faxLibraryViewMonitorPolling.Dispose();
                        }
                    }
                    this.m_disposed = true;
                }
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Dispose"));
            }

        }
        #endregion Constructor/Destructor.

        #region Methods(Public).

        /// <summary>
        /// Initialize process
        /// </summary>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        /// <param name="i_folderType">Folder type</param>
        public void Initialize(CDtTreeItemViewModel i_directoryItemViewModel, DtFolderType i_folderType)
        {
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Initialize"),
                    "Argument1 = {0}", i_folderType);

                // Stored first, because the event monitor below and later calls to
                // AddUpdateWorkingFolder and UpdateEventMonitor read these fields.
                this.m_directoryItemViewModel = i_directoryItemViewModel;
                this.m_folderType = i_folderType;

                // Drops any requests and responses still queued in both acquire managers before
                // monitoring of the new directory begins; reading the properties here also creates
                // both managers.
                this.ViewMonitorAcquireManager.ClearQueue();

                this.FaxLibViewMonitorAcquireManager.ClearQueue();

                if (this.CanPolling)
                {
                    // Add the termination event of the thread for monitoring
                    this.ViewMonitorPolling.ShutdownCompletedEvent -= this.shutdownCompletedEvent;
                    // Removing the handler before adding it leaves exactly one subscription
                    // however often Initialize runs; without the removal, each call would add
                    // another handler and ShutdownCompletedEvent would be raised once per
                    // subscription.
                    this.ViewMonitorPolling.ShutdownCompletedEvent += this.shutdownCompletedEvent;
                    // Reset Error Flag
                    this.ViewMonitorPolling.IsErrorStop = false;
                    // Start polling
                    this.ViewMonitorPolling.Start();
                }

                // The event monitor starts when watching is allowed, or when polling is allowed on
                // a fax library folder. For example, with CanFileSystemWatcher false and
                // CanPolling true, a FaxLibraryFolder starts it but a WorkingFolder does not.
                if (this.CanFileSystemWatcher || (this.CanPolling && DtFolderType.FaxLibraryFolder.Equals(this.m_folderType)))
                {
                    this.StartEventMonitor(this.m_directoryItemViewModel);
                }

                if(this.CanPolling)
                {
                    // The fax library poller runs only for FaxLibraryFolder and only when polling
                    // is allowed; it shares the same relay handler as the general poller.
                    if (DtFolderType.FaxLibraryFolder.Equals(this.m_folderType))
                    {
                        this.FaxLibraryViewMonitorPolling.ShutdownCompletedEvent -= this.shutdownCompletedEvent;
                        this.FaxLibraryViewMonitorPolling.ShutdownCompletedEvent += this.shutdownCompletedEvent;
                        // Start polling
                        this.FaxLibraryViewMonitorPolling.Start();
                    }
                }
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Initialize"));
            }
        }

        /// <summary>
        /// Erase process
        /// </summary>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        public void Clear(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            if (this.ViewMonitorAcquireManager != null)
            {
                // Reading the property creates the manager if it is missing, so this call always
                // runs.
                this.ViewMonitorAcquireManager.ClearQueue();
            }
            if (this.FaxLibViewMonitorAcquireManager != null)
            {
                this.FaxLibViewMonitorAcquireManager.ClearQueue();
            }
            if (this.m_backgroundWorker != null)
            {
                // BackgroundWorker.CancelAsync only requests cancellation, and it throws
                // InvalidOperationException if the worker does not support cancellation.
                this.m_backgroundWorker.CancelAsync();
            }

            // After this, AddUpdateWorkingFolder returns null, and the update methods return an
            // empty result without running a worker until Initialize runs again.
            this.m_directoryItemViewModel = null;
            this.m_folderType = DtFolderType.Empty;
            
            // Stop event monitoring
            this.StopEventMonitor(i_directoryItemViewModel);

            // Both flags are switched off, so the caller has to set them again before the next
            // Initialize for polling or watching to start.
            this.CanPolling = false;
            this.CanFileSystemWatcher = false;
        }
        /// <summary>
        /// Termination is requested to the departed polling thread.
        /// </summary>
        public void RequestShutdown()
        {
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RequestShutdown"));
                if (this.m_viewMonitorPolling != null)
                {
                    // Only asks the pollers to stop. If a poller raises its
                    // ShutdownCompletedEvent, the handler subscribed in Initialize passes it on to
                    // this class's listeners.
                    this.m_viewMonitorPolling.RequestShutdown();
                }
                if (this.m_faxLibraryViewMonitorPolling != null)
                {
                    this.m_faxLibraryViewMonitorPolling.RequestShutdown();
                }
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RequestShutdown"));
            }
        }

        /// <summary>
        /// Acquire process
        /// </summary>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        public CDtResultData GetUpdateItemList(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            if (ReferenceEquals(i_directoryItemViewModel, null))
            {
                // A null directory returns null, not an empty result, so callers must check for
                // both.
                return null;
            }
            // Workers receive their input as an untyped array; for this worker it holds the logic
            // view model and the directory.
            object[] arguments = new object[2];

            CDtNavigationPanePlugInPointManager navigationPanePlugInPointManager = this.m_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
            string plugInName = i_directoryItemViewModel.ViewItem.PlugInName;
            int result = 0;

            // Only working and information folders get a worker type. For every other folder type,
            // result stays 0 and the method returns a freshly created CDtResultData without
            // running anything.
            if (DtFolderType.WorkingFolder.Equals(this.m_folderType) ||
                DtFolderType.InforationFolder.Equals(this.m_folderType))
            {
                // The enum member is converted to its underlying number because GetBusinessWorker
                // takes an int; the check below treats 0 as meaning no worker.
                result = Convert.ToInt32(DtBusinessWorkerType.UpdateItemBusinessWorker, System.Globalization.CultureInfo.CurrentCulture);
            }
            CDtResultData o_resultInfo = new CDtResultData();

            if (result != 0)
            {
                // Overwrites the worker kept from any earlier update call, so Clear and Shutdown
                // only ever act on the latest one.
                this.m_backgroundWorker = navigationPanePlugInPointManager.GetBusinessWorker(plugInName, result);
                if (this.m_backgroundWorker != null)
                {
                    arguments[0] = this.m_logicViewModel;
                    arguments[1] = i_directoryItemViewModel;

                    // The call runs synchronously on the calling thread. If the worker does not
                    // implement IDtUpdateItemBusinessWorker, or returns something other than
                    // CDtResultData, a null reference makes this line or the next one throw.
                    o_resultInfo = (this.m_backgroundWorker as IDtUpdateItemBusinessWorker).RunWorkerSync(arguments) as CDtResultData;

                    // Error and Cancel are only logged here; the result is returned to the caller
                    // unchanged.
                    if (o_resultInfo.Result.Equals(DtResultType.Error))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "UpdateItemList Error : Address = {0}", i_directoryItemViewModel.ViewItem.Address);
                    }
                    else if (o_resultInfo.Result.Equals(DtResultType.Cancel))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "UpdateItemList Cancel : Address = {0}", i_directoryItemViewModel.ViewItem.Address);
                    }
                }
            }
            return o_resultInfo;
        }

        /// <summary>
        /// Acquires the items of the working folder.
        /// </summary>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        /// <param name="i_workingFolderItemList">Working folder item list</param>
        /// <returns>Result</returns>
        public CDtResultData GetWorkingFolderItem(CDtTreeItemViewModel i_directoryItemViewModel, IList<CDtWorkingFolderItem> i_workingFolderItemList)
        {
            if (ReferenceEquals(i_directoryItemViewModel, null))
            {
                return null;
            }
            // This worker takes a third argument: the caller's list of working folder items.
            object[] arguments = new object[3];

            CDtNavigationPanePlugInPointManager navigationPanePlugInPointManager = this.m_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
            string plugInName = i_directoryItemViewModel.ViewItem.PlugInName;
            int result = 0;

            // Only the WKArea folder type selects the working folder worker; any other type
            // returns an empty result without running a worker.
            if (DtFolderType.WKArea.Equals(this.m_folderType))
            {
                result = Convert.ToInt32(DtBusinessWorkerType.UpdateWorkingFolderBusinessWorker, System.Globalization.CultureInfo.CurrentCulture);
            }
            CDtResultData o_resultInfo = new CDtResultData();

            if (result != 0)
            {
                this.m_backgroundWorker = navigationPanePlugInPointManager.GetBusinessWorker(plugInName, result);
                if (this.m_backgroundWorker != null)
                {
                    arguments[0] = this.m_logicViewModel;
                    arguments[1] = i_directoryItemViewModel;
                    arguments[2] = i_workingFolderItemList;

                    o_resultInfo = (this.m_backgroundWorker as IDtUpdateItemBusinessWorker).RunWorkerSync(arguments) as CDtResultData;
                    if (o_resultInfo.Result.Equals(DtResultType.Error))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "WorkingFolderUpdate Error : Address = {0}", i_directoryItemViewModel.ViewItem.Address);

                        // Unlike GetUpdateItemList, an error here is also shown to the user in a
                        // message box.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(o_resultInfo.ErrorMessageData);
                    }
                    else if (o_resultInfo.Result.Equals(DtResultType.Cancel))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "WorkingFolderUpdate Cancel : Address = {0}", i_directoryItemViewModel.ViewItem.Address);
                    }
                }
            }
            return o_resultInfo;
        }

        /// <summary>
        /// Adds and updates the items of the working folder.
        /// </summary>
        /// <param name="i_workingFolderItemList">Working folder item list</param>
        /// <returns>Result</returns>
        public CDtResultData AddUpdateWorkingFolder(IList<CDtWorkingFolderItem> i_workingFolderItemList)
        {
            // Uses the directory stored by Initialize, so after Clear this returns null.
            return this.GetWorkingFolderItem(this.DirectoryItemViewModel, i_workingFolderItemList);
        }

        /// <summary>
        /// Acquires the updated items of the fax library folder.
        /// </summary>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        /// <returns>Result</returns>
        public CDtResultData GetUpdateFaxLibraryItem(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            if (ReferenceEquals(i_directoryItemViewModel, null))
            {
                return null;
            }

            // The fax library worker receives only the directory, not the logic view model.
            object[] arguments = new object[1];

            CDtNavigationPanePlugInPointManager navigationPanePlugInPointManager = this.m_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();
            string plugInName = i_directoryItemViewModel.ViewItem.PlugInName;
            int result = 0;

            if (DtFolderType.FaxLibraryFolder.Equals(this.m_folderType))
            {
                result = Convert.ToInt32(DtBusinessWorkerType.UpdateFaxLibraryItemBusinessWorker, System.Globalization.CultureInfo.CurrentCulture);
            }
            CDtResultData o_resultInfo = new CDtResultData();

            if (result != 0)
            {
                this.m_backgroundWorker = navigationPanePlugInPointManager.GetBusinessWorker(plugInName, result);
                if (this.m_backgroundWorker != null)
                {
                    // The interval interface is optional, so the cast may give null; in that case
                    // the poller keeps its current interval.
                    IDtFaxLibraryUpdateItemBusinessWorker updateFaxWorker = this.m_backgroundWorker as IDtFaxLibraryUpdateItemBusinessWorker;
                    if (updateFaxWorker != null)
                    {
                        // The worker sets how often the fax library poller runs, and this happens
                        // before each synchronous update.
                        FaxLibraryViewMonitorPolling.Interval = updateFaxWorker.GetInvokeItemsChangedEventInterval();
                    }

                    arguments[0] = i_directoryItemViewModel;

                    o_resultInfo = (this.m_backgroundWorker as IDtUpdateItemBusinessWorker).RunWorkerSync(arguments) as CDtResultData;

                    if (o_resultInfo.Result.Equals(DtResultType.Error))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "UpdateItemList Error : Address = {0}", i_directoryItemViewModel.ViewItem.Address);
                    }
                    else if (o_resultInfo.Result.Equals(DtResultType.Cancel))
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "UpdateItemList Cancel : Address = {0}", i_directoryItemViewModel.ViewItem.Address);
                    }
                }
            }
        
            return o_resultInfo;
        }

        /// <summary>
        /// Starts the monitoring of the event.
        /// </summary>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        public void StartEventMonitor(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            if (ReferenceEquals(i_directoryItemViewModel, null))
            {
                // Without a directory there is no plug-in name to look up a worker, so nothing is
                // started.
                return;
            }
            // Gets a plug-in manager.
            CDtNavigationPanePlugInPointManager navigationPanePlugInPointManager = this.m_logicViewModel.PlugInManager.GetNavigationPanePlugInPointManager();

            // Gets the plug-in name.
            string plugInName = i_directoryItemViewModel.ViewItem.PlugInName;

            object[] arguments = new object[2];

            // Gets the file monitoring worker.
            int workerType = 0;
            // Working and information folders use the general event worker, and fax library
            // folders use their own. Any other folder type leaves workerType at 0, and the
            // previous event worker is kept.
            if (DtFolderType.InforationFolder.Equals(this.m_folderType) ||
                DtFolderType.WorkingFolder.Equals(this.m_folderType))
            {
                workerType = Convert.ToInt32(DtBusinessWorkerType.UpdateItemEventBusinessWorker, System.Globalization.CultureInfo.CurrentCulture);
            }
            else if (DtFolderType.FaxLibraryFolder.Equals(this.m_folderType))
            {
                workerType = Convert.ToInt32(DtBusinessWorkerType.UpdateFaxLibraryItemEventBusinessWorker, System.Globalization.CultureInfo.CurrentCulture);
            }

            if (workerType != 0)
            {
                // The field is replaced even if the lookup returns null, in which case the earlier
                // worker is no longer referenced and StopEventMonitor becomes a no-op.
                this.m_eventBackgroundWorker = navigationPanePlugInPointManager.GetBusinessWorker(plugInName, workerType);

                arguments[0] = this.m_logicViewModel;
                arguments[1] = i_directoryItemViewModel;

                // Starts the monitoring of a file, and gets the end result.
                if (this.m_eventBackgroundWorker == null)
                {
                    return;
                }
                // Runs the event worker synchronously; its result reports only whether starting
                // the monitor succeeded.
                CDtResultData updateFile = (this.m_eventBackgroundWorker as IDtUpdateItemBusinessWorker).RunWorkerSync(arguments) as CDtResultData;
                if (updateFile.Result.Equals(DtResultType.Error))
                {
                    // Error
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "UpdateItemEvent Error : Address = {0}", i_directoryItemViewModel.ViewItem.Address);

                    CDtBrowserMessageBoxHelper.ShowMessageBox(updateFile.ErrorMessageData);
                }
                else if (updateFile.Result.Equals(DtResultType.Cancel))
                {
                    // Cancellation
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "UpdateItemEvent Cancel : Address = {0}", i_directoryItemViewModel.ViewItem.Address);
                }
            }
        }

        /// <summary>
        /// Stops the monitoring of the event.
        /// </summary>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        public void StopEventMonitor(CDtTreeItemViewModel i_directoryItemViewModel)
        {
            // The as cast yields null when no event worker was obtained, so stopping before any
            // start does nothing.
            IDtUpdateItemBusinessWorker updateItemWorker = this.m_eventBackgroundWorker as IDtUpdateItemBusinessWorker;
            if (updateItemWorker != null)
            {
                // The directory is passed through so the worker can stop monitoring that
                // directory.
                updateItemWorker.Clear(i_directoryItemViewModel);
            }
        }

        /// <summary>
        /// Updates the monitoring of the event.
        /// </summary>
        /// <param name="i_isEventEnabled">Whether is monitoring or not</param>
        public void UpdateEventMonitor(bool i_isEventEnabled)
        {
            // Fax library folders are left out, because Initialize starts their event monitor
            // together with polling, whatever the state of this flag.
            if(DtFolderType.FaxLibraryRootFolder.Equals(this.m_folderType) ||
                DtFolderType.FaxLibraryFolder.Equals(this.m_folderType))
            {
                return;
            }

            // Monitoring restarts only when it is both requested and allowed. For example, true
            // with CanFileSystemWatcher false stops monitoring.
            if (i_isEventEnabled && this.CanFileSystemWatcher)
            {
                // Start of the monitoring of the event.
                this.StartEventMonitor(this.m_directoryItemViewModel);
            }
            else
            {
                // Stop of the monitoring of the event.
                this.StopEventMonitor(this.m_directoryItemViewModel);
            }

        }

        /// <summary>
        /// Crosses and terminates each management member.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));

                // Set first so that IsDisposing reads true while the children below are being
                // disposed.
                this.m_isDisposing = true;

                if (this.m_viewMonitorPolling != null)
                {
                    this.m_viewMonitorPolling.Dispose();
                }
                if (this.m_viewMonitorAcquireManager != null)
                {
                    // View monitoring information acquire queue management class Dispose
                    this.m_viewMonitorAcquireManager.Dispose();
                }
                if (this.m_faxLibViewMonitorAcquireManager != null)
                {
                    // View monitoring information acquire queue management class Dispose
                    this.m_faxLibViewMonitorAcquireManager.Dispose();
                }
                // Unlike Dispose, Shutdown also disposes both business workers. It sets neither
                // m_disposed nor any field to null, so a later Dispose disposes the pollers and
                // managers a second time.
                if (this.m_backgroundWorker != null)
                {
                    // View monitoring background worker Dispose
                    this.m_backgroundWorker.Dispose();
                }
                if (this.m_eventBackgroundWorker != null)
                {
                    // View monitoring event background worker Dispose
                    this.m_eventBackgroundWorker.Dispose();
                }
                if (this.m_faxLibraryViewMonitorPolling != null)
                {
                    // Discards the polling thread.
                    this.m_faxLibraryViewMonitorPolling.Dispose();
                }
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Shutdown"));
            }
        }

        /// <summary>
        /// Updates the navigation pane.
        /// </summary>
        /// <param name="i_window">Window</param>
        /// <param name="i_directoryItemViewModel">Directory item view model</param>
        public void UpdateNavigationPane(Window i_window, CDtTreeItemViewModel i_directoryItemViewModel)
        {
            // Only the fax library folder deals it.
            if (DtFolderType.FaxLibraryFolder.Equals(this.m_folderType) && this.m_eventBackgroundWorker != null)
            {
                ((IDtUpdateItemBusinessWorker)this.m_eventBackgroundWorker).UpdateNavigationPane(i_window, i_directoryItemViewModel);
            }
        }

        /// <summary>
        /// Event issued after ending the acquisition thread of view monitoring information.
        /// </summary>
        public event EventHandler ShutdownCompletedEvent;
        #endregion Methods(Public).

        #region Methods(Private).
        /// <summary>
        /// Event issued after ending the acquisition thread of view monitoring information.
        /// </summary>
        /// <param name="sender">Source</param>
        /// <param name="e">E</param>
        private void shutdownCompletedEvent(object sender, EventArgs e)
        {
            try
            {
                // Put the log
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("shutdownCompletedEvent"));

                // Leads an event and notifies the outside of the completion of termination.
                if (this.ShutdownCompletedEvent != null)
                {
                    // Raised with this manager as the sender instead of the poller. Both pollers
                    // feed this handler, so a single shutdown of both can raise the event twice.
                    this.ShutdownCompletedEvent(this, EventArgs.Empty);
                }
            }
            finally
            {
                // Put the log
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("shutdownCompletedEvent"));
            }
        }
        #endregion Methods(Private).
    }
    #endregion Class definition of the CDtViewMonitorManager.
}
