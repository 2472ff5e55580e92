/*
 * Keeps one lazily created manager that gathers new-arrival update requests in a shared list and
 * hands them to a single background STA worker thread. Enqueue starts that thread on its first
 * accepted request and passes it the main dispatcher. Under a lock on the instance, Enqueue then
 * merges the request with those already waiting: some requests drop queued entries they supersede,
 * and some are absorbed by an equivalent entry already queued. After queuing, it signals a
 * manual-reset wait handle. ClearQueueForException empties the list under the same lock but keeps
 * one auto-execution initialization request. The constructor registers two of the manager's
 * methods as delegates on CDtAutoExecutionUtility, and the class exposes events for confirmations,
 * folder removal and log entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.HotFolder.HotFolderManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    #region - new arrival data manager -

    /// <summary>
    /// CDtNewArrivalDataManager
    /// </summary>
    internal sealed partial class CDtNewArrivalDataManager : IDisposable
    {
        /// <summary>
        /// Count of waiting for when an exception occurs.
        /// </summary>
        private const int RETRY_MAX_COUNT = 50;
        /// <summary>
        /// Waiting time when an exception occurs.
        /// </summary>
        private const int RETRY_WAIT_TIME_MSEC = 10;
        #region Public events

        /// <summary>
        /// Occurs when a document monitor confirmed the document.
        /// </summary>
        public event EventHandler<CDtDocumentMonitorUpdateEventArgs> ConfirmDocument;

        /// <summary>
        /// Occurs when a document monitor removed the monitoring folder.
        /// </summary>
        public event EventHandler<CDtDocumentMonitorUpdateEventArgs> RemoveMonitoringFolder;

        /// <summary>
        /// Occurs when a document monitor updated the Seiton/Fax monitor target.
        /// </summary>
        public event EventHandler<CDtDocumentMonitorUpdateEventArgs> UpdateSeitonFaxMonitorTarget;

        /// <summary>
        /// Occurs when a document monitor need to add a new arrival log.
        /// </summary>
        public event EventHandler<CDtClearNewArrivalEventArgs> AddNewArrivalLog;

        /// <summary>
        /// Occurs when a document monitor need to save new arrival logs.
        /// </summary>
        public event EventHandler<CDtClearNewArrivalEventArgs> SaveNewArrivalLog;

        /// <summary>
        /// Occurs when a document monitor need to add a import log.
        /// </summary>
        public event EventHandler<CDtImportCompletedEventArgs> AddImportLog;

        /// <summary>
        /// Occurs when a document monitor need to add an auto execution log.
        /// </summary>
        public event EventHandler<CDtAutoExecutionLogEventArgs> AddAutoExecutionLog;

        /// <summary>
        /// Occurs when a document monitor need to save auto execution logs.
        /// </summary>
        public event EventHandler<CDtAutoExecutionLogEventArgs> SaveAutoExecutionLog;

        /// <summary>
        /// Occurs when a document monitor need to execute an auto execution task for new arrival files.
        /// </summary>
        public event NewArrivalAutoExecutionTaskEventHandler NewArrivalAutoExecutionTaskEventHandler;

        /// <summary>
        /// Occurs when new arrival data manager need to output an auto execution log.
        /// </summary>
        public event EventHandler<CDtAutoExecutionFolderErrorEventArgs> AutoExecutionFolderErrorEvent;
        #endregion

        #region - Variable -

        /// <summary>
        /// Instance
        /// </summary>
        private static CDtNewArrivalDataManager s_instance;

        /// <summary>
        /// Queue list
        /// </summary>
        private List<CDtNewArrivalUpdateQueueData> m_dataQueue;

        /// <summary>
        /// Updates the NewArrivalData thread.
        /// </summary>
        private Thread m_thread;

        /// <summary>
        /// Awaked event
        /// </summary>
        private EventWaitHandle m_wakeUpEvent = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Disposing
        /// </summary>
        private bool m_disposing;        

        /// <summary>
        /// Newarrivalview
        /// </summary>
        private CDtNewArrivalDataObservableCollection m_newArrivalCollection;

        /// <summary>
        /// Newarrivalviewforhistory
        /// </summary>
        private CDtNewArrivalDataObservableCollection m_comparisonNewArrivalCollection;
       
        /// <summary>
        /// Notification window manager
        /// </summary>
        private static CDtNotificationWindowManager s_notificationWindowManager;

        /// <summary>
        /// Insertitemlist
        /// </summary>
        private List<CDtNewArrivalDocumentData> m_insertItemList;
        
        /// <summary>
        /// Removeitemlist
        /// </summary>
        private List<CDtNewArrivalDocumentData> m_removeItemList;

        /// <summary>
        /// Newfailedfolderlist
        /// </summary>
        private List<CDtNewFolderNotificationItem> m_newFailedFolderList;

        /// <summary>
        /// Failedfolderlist
        /// </summary>
        private List<CDtNewFolderNotificationItem> m_failedFolderList;

        /// <summary>
        /// Isnewarrivalchanged
        /// </summary>
        private bool m_isNewArrivalChanged;

        /// <summary>
        /// Isfolderremoved
        /// </summary>
        private bool m_isFolderRemoved;

        /// <summary>
        /// Existfailedfolder
        /// </summary>
        private bool m_existFailedFolder;

        /// <summary>
        /// Ismainiconnotifymode
        /// </summary>
        private bool m_isMainIconNotifyMode;

        /// <summary>
        /// Isshowerrormessage
        /// </summary>
        private bool m_isShowErrorMessage;

        /// <summary>
        /// Isshowxmlreadaccessfailedmessage
        /// </summary>
        private bool m_isShowXMLReadAccessFailedMessage;

        /// <summary>
        /// Isshowxmlwriteaccessfailedmessage
        /// </summary>
        private bool m_isShowXMLWriteAccessFailedMessage;
        #endregion

        #region - Property -

        /// <summary>
        /// Instance
        /// </summary>
        public static CDtNewArrivalDataManager Instance
        {
            // Creates the manager on the first read of this property and returns that same object
            // on every later read; the constructor is private, so callers outside the class must
            // come through here.
            get
            {
                if (s_instance == null)
                {
                    // Creating the manager here also runs the constructor's delegate registration,
                    // so CDtAutoExecutionUtility's delegates point at this manager only after
                    // Instance has first been read.
                    s_instance = new CDtNewArrivalDataManager();
                }

                return s_instance;
            }
        }
        #endregion

        #region - Constructor -

        /// <summary>
        /// Initializes a new instance of the CDtNewArrivalDataManager class.
        /// </summary>
        private CDtNewArrivalDataManager()
        {
            this.m_newArrivalCollection = new CDtNewArrivalDataObservableCollection();
            this.m_comparisonNewArrivalCollection = new CDtNewArrivalDataObservableCollection();
            this.m_failedFolderList = new List<CDtNewFolderNotificationItem>();
            // Enqueue and ClearQueueForException both lock around the queue created here, and both
            // return at once if it is null.
            this.m_dataQueue = new List<CDtNewArrivalUpdateQueueData>();

            // Gives CDtAutoExecutionUtility this manager's getFileNameList and
            // getNewFilesInBrowser as delegates, so code there can ask for file names and new
            // files without holding a reference to the manager.
            CDtAutoExecutionUtility.DelegateGetFileNameList = this.getFileNameList;
            CDtAutoExecutionUtility.DelegatGetNewFilesInBrowser = this.getNewFilesInBrowser;
        }
        #endregion

        #region - Method -

        /// <summary>
        /// Method for deciding duplicate new arrival events. Fundamentally, the final event takes effect.
        /// </summary>
        /// <param name="i_queueData">Queue data</param>
        internal void Enqueue(CDtNewArrivalUpdateQueueData i_queueData)
        {
            // Refuses the request without queuing it or waking the worker when the queue or wait
            // handle is missing, when the request is null, or once disposal has begun; these
            // checks are read before the lock is taken.
            if (this.m_dataQueue == null || i_queueData == null || this.m_wakeUpEvent == null || this.m_disposing)
            {
                return;
            }
            
            // ClearQueueForException takes this same lock on the instance, so starting the thread,
            // merging and adding form one step with respect to it.
            lock (this)
            {
                // The worker is created on the first request that passes the checks above;
                // m_thread is only assigned here and never reset in these methods, so later
                // requests reuse the same thread object.
                if (this.m_thread == null)
                {
                    this.m_thread = new Thread(this.updateNewArrivalDataThreadProcess);
                    this.m_thread.Name = "UpdateNewArrivalDataThread: ";
                    // A background thread does not keep the process running once all foreground
                    // threads have ended.
                    this.m_thread.IsBackground = true;
                    // The apartment state has to be set before Start, because .NET throws if it is
                    // changed on a started thread; STA is what WPF requires of a thread that
                    // creates its objects.
                    this.m_thread.SetApartmentState(ApartmentState.STA);

                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "UpdateNewArrivalDataThread Thread Start.");
                    // The dispatcher is passed as the start argument, so
                    // updateNewArrivalDataThreadProcess receives it as its object parameter.
                    this.m_thread.Start(DocumentMonitorMain.s_dispatcher);
                }

                // Starts true; only the merge loops below clear it, when a request already waiting
                // makes the new one redundant.
                bool enableEnqueue = true;
                // When the queue is empty there is nothing to merge with, so any request goes
                // straight to the Add below, including a type the switch would otherwise reject.
                if (this.m_dataQueue.Count > 0)
                {
                    // The merge loops remove entries from m_dataQueue, so they walk this snapshot;
                    // changing a List while enumerating it would throw InvalidOperationException.
                    // After a Clear, the loop goes on over the snapshot, so later entries in it
                    // can still set enableEnqueue to false; the empty-queue check below then
                    // queues the request all the same.
                    ArrayList dataQueue = new ArrayList(this.m_dataQueue);
                    // The incoming request's type decides which waiting entries it removes and
                    // which waiting entries, if present, stop it from being added.
                    switch (i_queueData.DataType)
                    {
                        // These types are appended as they come, with no merging, so two identical
                        // requests of these types both stay queued in arrival order.
                        case DtNewArrivalUpdateDataTypes.Add:
                        case DtNewArrivalUpdateDataTypes.Updated:
                        case DtNewArrivalUpdateDataTypes.Deleted:
                        case DtNewArrivalUpdateDataTypes.UpdateDocumentName:
                        case DtNewArrivalUpdateDataTypes.UpdateNotificationIcon:
                        case DtNewArrivalUpdateDataTypes.FileOperationLockTimeout:
                        case DtNewArrivalUpdateDataTypes.ReadAll:
                        case DtNewArrivalUpdateDataTypes.SortDocuments:
                        case DtNewArrivalUpdateDataTypes.RecoverTaskMenuStates:
                        case DtNewArrivalUpdateDataTypes.ChangeAutoExecutionQueueMenuItemStates:
                        case DtNewArrivalUpdateDataTypes.ChangeAutoExecuteTaskStatus:
                        case DtNewArrivalUpdateDataTypes.ChangeCreatingStatusUpdate:
                        case DtNewArrivalUpdateDataTypes.InitializeAutoExecutionQueueAndFolder:
                        case DtNewArrivalUpdateDataTypes.AutoExecutionTaskComplete:
                        case DtNewArrivalUpdateDataTypes.SaveSettingFile:
                        case DtNewArrivalUpdateDataTypes.EnableAutoExecutionMenuItemStates:
                        case DtNewArrivalUpdateDataTypes.DisableAutoExecutionMenuItemStates:
                        case DtNewArrivalUpdateDataTypes.EnableAutoExecutionQueueMenuItemStates:
                        case DtNewArrivalUpdateDataTypes.DisableAutoExecutionQueueMenuItemStates:
                        case DtNewArrivalUpdateDataTypes.AutoExecutionQueueClear:
                        case DtNewArrivalUpdateDataTypes.UpdateProcessingStatusDataGrid:
                        case DtNewArrivalUpdateDataTypes.Read:
                        case DtNewArrivalUpdateDataTypes.UnRead:
                        case DtNewArrivalUpdateDataTypes.CONFIRM_INCOMING_DOCUMENT:
                        case DtNewArrivalUpdateDataTypes.InitializeTaskTray:
                        case DtNewArrivalUpdateDataTypes.MyworkingFolder:
                        case DtNewArrivalUpdateDataTypes.Check:
                        case DtNewArrivalUpdateDataTypes.CheckAll:
                        case DtNewArrivalUpdateDataTypes.ClearCollection:
                        case DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring:
                        case DtNewArrivalUpdateDataTypes.ChangeNewArrivalPosition:
                        case DtNewArrivalUpdateDataTypes.CheckAccessAutoExecutionFolder:
                        case DtNewArrivalUpdateDataTypes.MoveExcludedDocumentAll:
                        case DtNewArrivalUpdateDataTypes.AddFileToAutoExecutionFolder:
                        case DtNewArrivalUpdateDataTypes.DeleteFileFromAutoExecutionFolder:
                        case DtNewArrivalUpdateDataTypes.RenameFileInAutoExecutionFolder:
                            break;

                        // Drops every waiting entry whose FolderType is MonitoringFolder, whatever
                        // its data type, and the new request is then always added. Example: the
                        // queue [AddFile for a monitoring folder, AutoExecutionFolderError for an
                        // auto-execution folder] plus this request becomes
                        // [AutoExecutionFolderError, RemoveMonitoringFolder].
                        case DtNewArrivalUpdateDataTypes.RemoveMonitoringFolder:
                            foreach (CDtNewArrivalUpdateQueueData mQueueData in dataQueue)
                            {
                                if (mQueueData.FolderType.Equals(DtNewArrivalFolderTypes.MonitoringFolder))
                                {
                                    this.m_dataQueue.Remove(mQueueData);
                                }
                            }

                            break;

                        // An arrival or departure of an auto-execution folder drops waiting
                        // AddFolder, UpdateFolder, AddFile, indication-timer and sort entries that
                        // have the same path, compared ignoring case. Entries for other paths
                        // stay, and the new request is always added. Its FolderPath must not be
                        // null, because Equals is called on it whenever such an entry is waiting.
                        case DtNewArrivalUpdateDataTypes.AutoExecutionFolderArrival:
                        case DtNewArrivalUpdateDataTypes.AutoExecutionFolderDeparture:
                            foreach (CDtNewArrivalUpdateQueueData mQueueData in dataQueue)
                            {
                                switch (mQueueData.DataType)
                                {
                                    case DtNewArrivalUpdateDataTypes.AddFolder:
                                    case DtNewArrivalUpdateDataTypes.UpdateFolder:
                                    case DtNewArrivalUpdateDataTypes.AddFile:
                                    case DtNewArrivalUpdateDataTypes.UpdateNewArrivalIndicationTimer:
                                    case DtNewArrivalUpdateDataTypes.SortNotInformationCollection:
                                        if (i_queueData.FolderPath.Equals(mQueueData.FolderPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            this.m_dataQueue.Remove(mQueueData);
                                        }

                                        break;

                                    default:
                                        break;
                                }
                            }

                            break;

                        // These two requests ignore paths. A waiting RemoveMonitoringFolder
                        // empties the whole queue, and waiting folder errors and the five
                        // per-folder types are dropped. A waiting generating or reset request of
                        // either type absorbs the new one. Example: [AddFile X, SettingResetType]
                        // plus AutoFileGeneratingAndAutoExecutionProcess removes AddFile X and
                        // leaves [SettingResetType].
                        case DtNewArrivalUpdateDataTypes.AutoFileGeneratingAndAutoExecutionProcess:
                        case DtNewArrivalUpdateDataTypes.SettingResetType:
                            foreach (CDtNewArrivalUpdateQueueData mQueueData in dataQueue)
                            {
                                switch (mQueueData.DataType)
                                {
                                    case DtNewArrivalUpdateDataTypes.RemoveMonitoringFolder:
                                        // Clear also removes entries this loop has already decided
                                        // to keep, so no waiting entry survives; Remove calls on
                                        // later snapshot entries then find nothing and change
                                        // nothing.
                                        this.m_dataQueue.Clear();
                                        break;

                                    case DtNewArrivalUpdateDataTypes.AutoExecutionFolderError:
                                        this.m_dataQueue.Remove(mQueueData);
                                        break;

                                    case DtNewArrivalUpdateDataTypes.AddFolder:
                                    case DtNewArrivalUpdateDataTypes.UpdateFolder:
                                    case DtNewArrivalUpdateDataTypes.AddFile:
                                    case DtNewArrivalUpdateDataTypes.UpdateNewArrivalIndicationTimer:
                                    case DtNewArrivalUpdateDataTypes.SortNotInformationCollection:
                                        this.m_dataQueue.Remove(mQueueData);
                                        break;

                                    case DtNewArrivalUpdateDataTypes.AutoFileGeneratingAndAutoExecutionProcess:
                                    case DtNewArrivalUpdateDataTypes.SettingResetType:
                                        enableEnqueue = false;
                                        break;

                                    default:
                                        break;
                                }
                            }

                            break;

                        // A new folder error is handled like the case above, except that waiting
                        // folder errors are kept, and any waiting error, generating or reset
                        // request absorbs the new error. Example: [UpdateFolder P,
                        // AutoExecutionFolderError] plus a new error drops UpdateFolder P and
                        // leaves [AutoExecutionFolderError].
                        case DtNewArrivalUpdateDataTypes.AutoExecutionFolderError:
                            foreach (CDtNewArrivalUpdateQueueData mQueueData in dataQueue)
                            {
                                switch (mQueueData.DataType)
                                {
                                    case DtNewArrivalUpdateDataTypes.RemoveMonitoringFolder:
                                        this.m_dataQueue.Clear();
                                        break;

                                    case DtNewArrivalUpdateDataTypes.AddFolder:
                                    case DtNewArrivalUpdateDataTypes.UpdateFolder:
                                    case DtNewArrivalUpdateDataTypes.AddFile:
                                    case DtNewArrivalUpdateDataTypes.UpdateNewArrivalIndicationTimer:
                                    case DtNewArrivalUpdateDataTypes.SortNotInformationCollection:
                                        this.m_dataQueue.Remove(mQueueData);
                                        break;

                                    case DtNewArrivalUpdateDataTypes.AutoExecutionFolderError:
                                    case DtNewArrivalUpdateDataTypes.AutoFileGeneratingAndAutoExecutionProcess:
                                    case DtNewArrivalUpdateDataTypes.SettingResetType:
                                        enableEnqueue = false;
                                        break;

                                    default:
                                        break;
                                }
                            }

                            break;

                        // Timer and sort requests count as one kind per path. Waiting AddFolder,
                        // UpdateFolder and AddFile entries for the same path are dropped. A
                        // waiting timer or sort entry for that path, or any waiting error,
                        // generating or reset request, absorbs the new one. Example: [AddFile
                        // "C:\A", SortNotInformationCollection "c:\a"] plus
                        // UpdateNewArrivalIndicationTimer "C:\A" removes AddFile, finds the sort
                        // entry equal ignoring case, and leaves [SortNotInformationCollection
                        // "c:\a"].
                        case DtNewArrivalUpdateDataTypes.UpdateNewArrivalIndicationTimer:
                        case DtNewArrivalUpdateDataTypes.SortNotInformationCollection:
                            foreach (CDtNewArrivalUpdateQueueData mQueueData in dataQueue)
                            {
                                switch (mQueueData.DataType)
                                {
                                    case DtNewArrivalUpdateDataTypes.RemoveMonitoringFolder:
                                        this.m_dataQueue.Clear();
                                        break;

                                    case DtNewArrivalUpdateDataTypes.AddFolder:
                                    case DtNewArrivalUpdateDataTypes.UpdateFolder:
                                    case DtNewArrivalUpdateDataTypes.AddFile:
                                        if (i_queueData.FolderPath.Equals(mQueueData.FolderPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            this.m_dataQueue.Remove(mQueueData);
                                        }

                                        break;

                                    case DtNewArrivalUpdateDataTypes.UpdateNewArrivalIndicationTimer:
                                    case DtNewArrivalUpdateDataTypes.SortNotInformationCollection:
                                        if (i_queueData.FolderPath.Equals(mQueueData.FolderPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            enableEnqueue = false;
                                        }

                                        break;

                                    case DtNewArrivalUpdateDataTypes.AutoExecutionFolderError:
                                    case DtNewArrivalUpdateDataTypes.AutoFileGeneratingAndAutoExecutionProcess:
                                    case DtNewArrivalUpdateDataTypes.SettingResetType:
                                        enableEnqueue = false;
                                        break;

                                    default:
                                        break;
                                }
                            }

                            break;

                        // Per-folder add and update requests never remove waiting entries, so two
                        // AddFile requests for one path both stay queued. The new request is
                        // absorbed when a timer or sort entry for the same path, or any error,
                        // generating or reset request, is already waiting.
                        case DtNewArrivalUpdateDataTypes.AddFolder:
                        case DtNewArrivalUpdateDataTypes.UpdateFolder:
                        case DtNewArrivalUpdateDataTypes.AddFile:
                            foreach (CDtNewArrivalUpdateQueueData mQueueData in dataQueue)
                            {
                                switch (mQueueData.DataType)
                                {
                                    case DtNewArrivalUpdateDataTypes.RemoveMonitoringFolder:
                                        this.m_dataQueue.Clear();
                                        break;

                                    case DtNewArrivalUpdateDataTypes.UpdateNewArrivalIndicationTimer:
                                    case DtNewArrivalUpdateDataTypes.SortNotInformationCollection:
                                        if (i_queueData.FolderPath.Equals(mQueueData.FolderPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            enableEnqueue = false;
                                        }

                                        break;

                                    case DtNewArrivalUpdateDataTypes.AutoExecutionFolderError:
                                    case DtNewArrivalUpdateDataTypes.AutoFileGeneratingAndAutoExecutionProcess:
                                    case DtNewArrivalUpdateDataTypes.SettingResetType:
                                        enableEnqueue = false;
                                        break;

                                    default:
                                        break;
                                }
                            }

                            break;

                        // Any type not named above is dropped when the queue is not empty: the
                        // method returns before adding it and before signaling the wake-up event,
                        // even if the thread was started just above.
                        default:
                            return;
                    }
                }

                // Only a RemoveMonitoringFolder entry's Clear can leave the queue empty with
                // enableEnqueue false, and then nothing queued stands for the new request.
                if (enableEnqueue || this.m_dataQueue.Count == 0)
                {
                    // Appending keeps arrival order, so the list holds accepted requests in the
                    // order they came in.
                    this.m_dataQueue.Add(i_queueData);
                }
            }

            // Signaled after the lock is released. In ManualReset mode the handle stays signaled
            // until Reset is called, so a wait that starts later still returns at once. It is set
            // even when the request was absorbed and nothing new was queued.
            this.m_wakeUpEvent.Set();
        }

        /// <summary>
        /// Clears the queue for exception.
        /// </summary>
        internal void ClearQueueForException()
        {
            // Only the queue is checked here; this method neither signals the wake-up event nor
            // touches the worker thread.
            if (this.m_dataQueue == null)
            {
                return;
            }

            lock (this)
            {
                // Holds the first waiting InitializeAutoExecutionQueueAndFolder request for an
                // auto-execution folder with an empty FolderPath; the break stops at the first
                // match, so a second such entry is discarded with the rest.
                CDtNewArrivalUpdateQueueData lastTask = null;
                // The list is enumerated directly because nothing changes it inside the loop;
                // Clear runs only after the foreach has ended.
                foreach (CDtNewArrivalUpdateQueueData mQueueData in this.m_dataQueue)
                {
                    if (mQueueData.FolderType == DtNewArrivalFolderTypes.AutoExecutionFolder &&
                        mQueueData.DataType == DtNewArrivalUpdateDataTypes.InitializeAutoExecutionQueueAndFolder &&
                        mQueueData.FolderPath == string.Empty)
                    {
                        CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Has Auto Execute Initialize Task.");
                        lastTask = mQueueData;
                        break;
                    }
                }

                // Everything else waiting is discarded. Example: [AddFile A, that initialization
                // request, ReadAll] becomes [initialization request]; if no such entry exists, the
                // queue ends up empty.
                this.m_dataQueue.Clear();

                if (lastTask != null)
                {
                    this.m_dataQueue.Add(lastTask);
                }
            }
        }

        /// <summary>
        /// Sets the notification window manager.
        /// </summary>
        /// <param name="i_manager">Window manager</param>
        internal void SetNotificationWindowManager(CDtNotificationWindowManager i_manager)
        {
            // A null manager is logged as a caution but still stored, so passing null clears the
            // current one.
            if (i_manager == null)
            {
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "CDtNotificationWindowManager is null at {0}.", this.GetType().Name + "." + CIwLogger.GetMethodName());
            }

            // The field is static, so the manager set here is shared at class level rather than
            // held per instance.
            s_notificationWindowManager = i_manager;
        }

        /// <summary>
        /// Determines whether is alive update new arrival data thread.
        /// </summary>
        /// <returns>Return(True:the thread is alive; False:the thread is not alive)</returns>
        internal bool IsAliveUpdateNewArrivalDataThread
        {
            get
            {
                bool ret = false;

                // Reads false before the first accepted Enqueue creates the thread, and again once
                // its thread procedure has returned; IsAlive is also false for a thread that has
                // been created but not yet started.
                if (this.m_thread != null && this.m_thread.IsAlive)
                {
                    ret = true;
                }

                return ret;
            }
        }
        #endregion
    }
    #endregion
}
