using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security;
using System.Threading;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Resources;
using Microsoft.Win32;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings.View;
using Selnevel.elroVo.HotFolder.HotFolderManager;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// This class provides document monitoring process that is new arrival monitoring process and
    /// watching hot folders process.
    /// </summary>
    public class DocumentMonitorMain : IDisposable
    {
        /// <summary>
        ///  Main icon controller instance.
        /// </summary>
        private CDtMainIcon m_mainIcon;
        
        /// <summary>
        /// New document arrival manager instance.
        /// </summary>
        private CDtNewDocumentArrivalManager m_newArrivalManager;
        
        /// <summary>
        /// Notification window manager instance.
        /// </summary>
        private CDtNotificationWindowManager m_notificationWindowManager;
        
        /// <summary>
        /// History window instance.
        /// </summary>
        private CDtHistoryWindow m_historyWindow;
        
        /// <summary>
        /// The timer of updating log.
        /// </summary>
        private DispatcherTimer m_updateLogTimer;
        
        /// <summary>
        /// The timer of monitoring new arrival.
        /// </summary>
        private DispatcherTimer m_newArrivalTimer;
        
        /// <summary>
        /// Interval of monitoring new arrival.
        /// </summary>
        private double m_newArrivalIntarval = 10.0;
        
        /// <summary>
        /// Whether do the first process of updating log.
        /// </summary>
        private bool m_firstTime;
        
        /// <summary>
        /// Whether monitor new arrival or not.
        /// </summary>
        private bool m_monitorNewArrival;
        
        /// <summary>
        /// Whether the system change the session or not.
        /// </summary>
        private bool m_isSessionLock;
        
        /// <summary>
        /// Whether the user display will be locked or not.
        /// </summary>
        private bool m_isDisplayLock;
        
        /// <summary>
        /// Whether monitor new arrival event is waiting. 
        /// when monitor new arrival event is occurred while user display is locked, 
        /// event is waiting for unlocking display.
        /// </summary>
        private bool m_onWaitNewArrivalMonitor;
        
        /// <summary>
        /// The timer of monitoring screen saver. 
        /// This process is needed to monitor new arrival event.
        /// </summary>
        private DispatcherTimer m_monitorScreenSaverTimer;
        
        /// <summary>
        /// Hot folder setting information instance.
        /// </summary>
        private CDtUpdateHotFolderSetting m_hotFolderSetting;

        /// <summary>
        /// Hot folder manager instance.
        /// </summary>
        private CDtHotFolderManager m_hotFolderManager;

        /// <summary>
        /// HotfolderSchutdownCompleted EventWaitHandle.
        /// </summary>
        private EventWaitHandle m_hotfolderShutdownCompletedEventWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Lock object for the starting status.
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        ///  Current Notification status.
        /// </summary>
        private DtNotificationType m_currentNotificationStatus;
        
        /// <summary>
        /// The flag of whether the folder always display or not in the Application.setting file.
        /// </summary>
        private bool m_isFolderAlwaysDisplayed;
        
        /// <summary>
        /// The background worker instance of executing monitor folder event once at a time.
        /// </summary>
        private CDtUpdateItemEventBusinessWorker m_eventBackgroundWorker = null;

        /// <summary>
        /// dispatcher
        /// </summary>
        public static Dispatcher s_dispatcher = null;

        /// <summary>
        /// Message xml file name for document monitor
        /// </summary>
        private const string DOCUMENT_MONITOR_MESSAGE_FILENAME = "ms_elrovo_document_monitor.xml";

        /// <summary>
        /// Gets browser(ver11.2) process shutdown method
        /// </summary>
        private Action m_shutdownBrowser;

        /// <summary>
        /// 本ソフトウェア独自の用語ディクショナリ
        /// </summary>
        private const string DOCUMENT_MONITOR_GLOSSARY_FILENAME = "gl_elrovo_document_monitor.xaml";

        /// <summary>
        /// Setting file event.
        /// </summary>
        private CDtSystemSettingUpdateEvent m_systemSettingUpdateEventer = null;

        /// <summary>
        /// browser setting changed flag
        /// </summary>
        private bool m_isBrowserSettingChanged = false;

        /// <summary>
        /// Document monitor setting dialog instance.
        /// </summary>
        private CDtSystemSettingsDialog m_documentMonitorSettingDialog = null;

        /// <summary>
        /// Delegate of updating document monitor window process method.
        /// </summary>
        internal static UpdateDocumentMonitorWindowDelegate UpdateDocumentMonitorWindowProcessDelegate = null;

        /// <summary>
        /// Delegate of updating document monitor event process method.
        /// </summary>
        internal UpdateDocumentMonitorEventDelegate UpdateDocumentMonitorEventProcessDelegate = null;

        /// <summary>
        /// Delegate of notification window update process method.
        /// </summary>
        internal static NotificationWindowUpdateDelegate NotificationWindowUpdateProcessDelegate = null;

        /// <summary>
        /// Delegate of xml access failed icon dispaly process method.
        /// </summary>
        internal static XMLAccessFailedDeleagte ShowXMLAccessFailedMessageDeleagte = null;

        /// <summary>
        /// Delegate of timer start process method.
        /// </summary>
        internal static TimerStartDelegate TimerStartProcessDelegate = null;

        /// <summary>
        /// Delegate of updating browser window process method.
        /// </summary>
        private Delegate m_updateBrowserWindowDelegate = null;

        /// <summary>
        /// Whether to show target setting xml write permission error messages
        /// </summary>
        public static Boolean IsShowTargetXMLWriteAccessFailedMessage { get; set; }

        /// <summary>
        /// browser setting changed flag
        /// </summary>
        public bool IsBrowserSettingChanged
        {
            get
            {
                return m_isBrowserSettingChanged;
            }

            set
            {
                m_isBrowserSettingChanged = value;
            }
        }

        /// <summary>
        ///  Gets a value indicating whether the new arrival data is being updated or not.
        /// </summary>
        public static bool IsAliveUpdateNewArrivalDataThread
        {
            get
            {
                // This reflects the shared data manager's update thread, not anything owned by
                // this instance.
                return CDtNewArrivalDataManager.Instance.IsAliveUpdateNewArrivalDataThread;
            }
        }

        /// <summary>
        /// Gets Document monitor Starting method lock object
        /// </summary>
        public static Object LockObjectForStartingStatus
        {
            get
            {
                // The lock object is shared by all instances, and Start holds it for its whole
                // run.
                return s_lockObject;
            }
        }

        /// <summary>
        /// Gets System settings access delegate
        /// </summary>
        public GetSystemSettingsDelegate GetAutoExecutionSettingsDelegate
        {
            get
            {
                // A new delegate is created on each get, and it reads the current settings when
                // invoked.
                return new GetSystemSettingsDelegate(getTaskTrayAutoExecutionSettings);
            }
        }

        /// <summary>
        /// Gets File execution status update delegate
        /// </summary>
        public System.Action<object[]> SetFileExecutionStatusDelegate
        {
            get
            {
                return setFileExecutionStatus;
            }
        }

        /// <summary>
        ///  This is the constructor of DocumentMonitorMain class.
        /// </summary>
        [SecurityCritical]
        public DocumentMonitorMain()
        {
            // Required bacause of the reading resource value
            CDtGlossaryHelper.AddGlossaryResource(
                Application.Current.Resources.MergedDictionaries,
                DOCUMENT_MONITOR_GLOSSARY_FILENAME);
            
            // Load message xml files.
            string appName = Application.Current.FindResource("GL_TDM_DOCUMENTMONITOR_APPNAME") as string;
            // appName comes from the glossary merged just before. FindResource throws
            // ResourceReferenceKeyNotFoundException for a missing key, so the glossary must be
            // added first. Both message files are registered under this same name.
            CDtMessageBoxHelper.LoadXml(
                DOCUMENT_MONITOR_MESSAGE_FILENAME,
                appName);

            CDtMessageBoxHelper.LoadXml(
                "ms_elrovo_browser.xml",
                appName);
        }

        #region public method
        /// <summary>
        /// This method starts new arrival monitoring process and watching hot folders process.
        /// </summary>
        /// <returns>
        /// This method returns the browser-side delegate.
        /// </returns>
        /// <exception cref="System.IO.FileNotFoundException">
        /// If "DocumentMonitor.exe.Config" file does not existed, 
        /// "DocumentMonitor.exe.Config" does not contain application settings,
        /// settings could not be read or set.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// Files such as "DocumentMonitor.exe.Config" could not be created or read.
        /// </exception>
        /// <exception cref="System.Windows.ResourceReferenceKeyNotFoundException">
        /// If "DocumentMonitor.xaml" does not contain resources,
        /// </exception>
        /// <exception cref="System.OverflowException">
        /// If an exception is thrown when parsing the time data,
        /// or if the time data in "Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettings" is overflowed.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Uncategorized exceptions.
        /// </exception>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public Delegate Start(
            Action i_shutdownBrowserProcess,
            Delegate i_updateBrowserWindowDelegate,
            Dispatcher i_dispatcher)
        {
            try
            {
                // Start holds this lock for the whole startup, including the two synchronous
                // i_dispatcher.Invoke calls below. Code running on that dispatcher must not take
                // LockObjectForStartingStatus while Start is in progress, or each thread waits on
                // the other.
                lock (LockObjectForStartingStatus)
                {
                    m_shutdownBrowser = new Action(i_shutdownBrowserProcess);

                    // s_dispatcher is static and shared by every instance. The log handlers,
                    // shutdownEventHandler and checkDocumentMonitorSettingChanged all marshal
                    // through it. It is set before anything that raises those events is wired up.
                    s_dispatcher = i_dispatcher;
                    CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                    // session lock event.
                    SystemEvents.SessionSwitch += new SessionSwitchEventHandler(sessionSwitchEventHandler);

                    // set monitor screensaver timer.
                    setMonitorScreenSaverTimer();

                    // initialize notification window manager.
                    m_notificationWindowManager = new CDtNotificationWindowManager();
                    m_notificationWindowManager.NotifyNewArrivalCompletedEvent += new EventHandler(notifyNewArrivalCompletedEventHandler);
                    m_notificationWindowManager.NotificationSoundEvent +=
                        new EventHandler<CDtNotificationSoundEventArgs>(notificationSoundEventHandler);
                    CDtNewArrivalDataManager.Instance.SetNotificationWindowManager(m_notificationWindowManager);

                    // add/save new arrival log event
                    CDtNewArrivalDataManager.Instance.AddNewArrivalLog +=
                        new EventHandler<CDtClearNewArrivalEventArgs>(addNewArrivalLogEventHandler);
                    CDtNewArrivalDataManager.Instance.SaveNewArrivalLog +=
                        new EventHandler<CDtClearNewArrivalEventArgs>(saveNewArrivalLogEventHandler);                    

                    // add import log event
                    CDtNewArrivalDataManager.Instance.AddImportLog +=
                        new EventHandler<CDtImportCompletedEventArgs>(addImportLogEventHandler);

                    // log event
                    CDtNewArrivalDataManager.Instance.AutoExecutionFolderErrorEvent +=
                        new EventHandler<CDtAutoExecutionFolderErrorEventArgs>(autoExecutionFolderErrorEventHandler);

                    CDtNewArrivalDataManager.Instance.AddAutoExecutionLog += 
                        new EventHandler<CDtAutoExecutionLogEventArgs>(addAutoExecutionLogEventHandler);
                    CDtNewArrivalDataManager.Instance.SaveAutoExecutionLog +=
                        new EventHandler<CDtAutoExecutionLogEventArgs>(saveAutoExecutionLogEventHandler);

                    // initialize document monitor main icon.
                    Action timerStartProcess = 
                        () =>
                        {
                            m_mainIcon = new CDtMainIcon();
                            m_historyWindow = new CDtHistoryWindow();

                            setUISettingInfo();
                        };
                    // i_dispatcher must not be null. The main icon and the history window are
                    // created only inside this action, and the lines after it use m_mainIcon
                    // directly. Invoke is synchronous, so both objects exist on the dispatcher's
                    // thread before the next line runs.
                    if (i_dispatcher != null)
                    {
                        i_dispatcher.Invoke(timerStartProcess);
                    }
                    m_mainIcon.NotificationWindowManager = m_notificationWindowManager;
                    m_mainIcon.ExitEvent += new EventHandler(shutdownEventHandler);
                    m_mainIcon.ShowPropertyEvent += new EventHandler(showPropertyEventHandler);
                    m_mainIcon.ShowNewDocLogEvent += new EventHandler(newDocLogOpenEventHandler);
                    m_mainIcon.ShowNewDocWindowEvent += new EventHandler(showNewDocWindowEventHandler); 
                    
                    // initialize new arrival document manager.
                    m_newArrivalManager = new CDtNewDocumentArrivalManager();
                    // setSettingInfo, which follows, needs both m_notificationWindowManager and
                    // m_newArrivalManager: it sets the sound play time and calls SetSettingInfo on
                    // both.
                    m_newArrivalManager.NewArrivalCompletedEvent += new EventHandler<CDtNewArrivalEventArgs>(newArrivalCompletedEventHandler);
                    // set setting information.
                    setSettingInfo();

                    // initialize hot folder setting information.
                    m_hotFolderSetting = CDtUpdateHotFolderSetting.GetInstance();
                    m_hotFolderSetting.HotFolderUpdateRequestEvent += new EventHandler(hotFolderUpdateRequestEventHandler);

                    // NotificationWindowUpdate delegate registration.
                    NotificationWindowUpdateProcessDelegate = NotificationWindowUpdateProcess;

                    // set new arrival monitor check timer.
                    Action normalModeIconSetProcess =
                        () =>
                        {
                            // Creating the timer inside the dispatched action makes its ticks run
                            // on i_dispatcher, which owns the history window and main icon.
                            // setNewArrivalTimer reads m_newArrivalIntarval and calls
                            // m_newArrivalManager.Execute, so setSettingInfo and the new-arrival
                            // manager must be set up before this action runs.
                            m_newArrivalTimer = new DispatcherTimer();
                            m_newArrivalTimer.Tick += new EventHandler(newArrivalTimerTickEventHandler);
                            setNewArrivalTimer();
                        };
                    if (i_dispatcher != null)
                    {
                        i_dispatcher.Invoke(normalModeIconSetProcess);
                    }

                    m_updateBrowserWindowDelegate = i_updateBrowserWindowDelegate;

                    // initialize hot folder manager.
                    m_hotFolderManager = new CDtHotFolderManager();
                    m_hotFolderManager.ImportCompletedEvent += 
                        new EventHandler<CDtImportCompletedEventArgs>(hotFolderImportCompletedEventHandler);
                    m_hotFolderManager.ShutdownCompletedEvent += new EventHandler(hotfolderShutdownCompletedEventHandler);

                    // set application name to hot folder manager.
                    m_hotFolderManager.ApplicationName = CDtTaskTrayUtility.GetAppName();
                    m_hotFolderManager.Dispatcher = i_dispatcher;
                    m_hotFolderManager.UpdateBrowserWindowDelegate = m_updateBrowserWindowDelegate;

                    // initialize hot folder manager.

                    m_hotFolderManager.Initialize();
                    // watch hot folder.
                    m_hotFolderManager.Start();

                    m_mainIcon.DisplayNormalMode();

                    // Delegate registration.
                    TimerStartProcessDelegate = TimerStartProcess;
                    // These static delegates are bound to this instance. A second
                    // DocumentMonitorMain that starts replaces them, and nothing in this class
                    // clears them.
                    ShowXMLAccessFailedMessageDeleagte = ShowXMLAccessFailedMessage;
                    UpdateDocumentMonitorWindowProcessDelegate = UpdateDocumentMonitorWindowProcess;
                    UpdateDocumentMonitorEventProcessDelegate = UpdateDocumentMonitorEventProcess;
                    // setting file change event.
                    m_systemSettingUpdateEventer =
                        new CDtSystemSettingUpdateEvent(
                        new ChangedEventHandler(systemSettingChangedEventer));
                    // initialize the flag of new arrival log manager.
                    m_firstTime = true;
                    m_currentNotificationStatus = DtNotificationType.None;

                    // set timer that update log.
                    setUpdateLogTimer();

                    lock (CDtTaskTrayUtility.SystemSettingXmlDocumentLockObject)
                    {
                        CDtUserSettings.LoadSystemSettingSettingFile();
                    }
                    // IsEventMonitor is read after the lock is released. At startup the worker
                    // runs asynchronously, and the empty folder and cabinet arguments are not used
                    // on that path.
                    if (CDtUserSettings.SystemSettingXmlDocument.IsEventMonitor)
                    {
                        updateDocumentMonitorEventProcess(
                            true,
                            string.Empty,
                            string.Empty,
                            false);
                    }
                }
                // This returns the static window-update delegate assigned above, which is bound to
                // this instance.
                return UpdateDocumentMonitorWindowProcessDelegate;
            }
            catch (System.IO.FileNotFoundException exception)
            {
                // Each catch only logs and rethrows. The finally block logs the end of the method
                // even on failure.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (System.IO.IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (System.Windows.ResourceReferenceKeyNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (System.OverflowException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// This method stops new arrival monitoring process and watching hot folders process.
        /// </summary>
        public void Close()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Shutdown work runs only while the main icon is visible; otherwise Close neither
                // stops the timer nor disposes anything. The new-arrival timer is stopped first so
                // no check starts during shutdown. Window settings are saved while the windows
                // still exist.
                if (m_mainIcon.Visiblity == true)
                {
                    // stop new arrival timer
                    if (m_newArrivalTimer.IsEnabled)
                    {
                        m_newArrivalTimer.Stop();
                    }

                    // save user setting.
                    saveUISettingInfo();

                    // While an import is running, wait for hotfolderShutdownCompletedEventHandler
                    // to set the handle. There is no time limit: the loop ends only when the
                    // handle is set. Waiting in 100 ms slices with DoEvents keeps messages on this
                    // thread processed instead of blocking it.
                    if (m_hotFolderManager.CheckIsNowExecuting())
                    {
                        while (!m_hotfolderShutdownCompletedEventWaitHandle.WaitOne(100))
                        {
                            CDtBrowserUtility.DoEvents();
                        }
                    }

                    // exit document monitor main icon.
                    if (null != m_mainIcon)
                    {
                        // Exit comes before Dispose, which disposes the icon again in
                        // disposeDocumentMoniorBasis.
                        m_mainIcon.Exit();
                    }

                    // dispose the resources that document monitor main module uses.
                    Dispose();
                }
            }
            catch (CDtBaseXmlLoadException exception)
            {
                // Only an XML load failure is caught and reported here; any other exception
                // propagates to the caller.
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_TDM_0002", "TDM000004");
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Set Event Handler.
        /// </summary>
        /// <param name="i_confirmDocumentEvent">Confirm Document Event.</param>
        /// <param name="i_removeMonitoringFolderEvent">Remove Monitorig Folder Event.</param>
        /// <param name="i_updateSeitonFaxMonitorTargetEvent">Update Seiton Fax Monitor Target.</param>
        /// <param name="i_updateAutoExecutionItemStatusEvent">Update Auto-execution File Execution Status</param>
        public void SetEventHandler(
            EventHandler<CDtDocumentMonitorUpdateEventArgs> i_confirmDocumentEvent,
            EventHandler<CDtDocumentMonitorUpdateEventArgs> i_removeMonitoringFolderEvent,
            EventHandler<CDtDocumentMonitorUpdateEventArgs> i_updateSeitonFaxMonitorTargetEvent,
            Action<string> i_updateAutoExecutionItemStatusEvent)
        {
            const string SET_EVENT_HANDLER_ERROR_LOG_DATA = "SetEventHandler parameter is null.";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // All three handlers are needed together. If any is null, nothing is attached, the
                // auto-execution status delegate is left unchanged, and only a log entry is
                // written. That delegate itself is not checked and may be null. Events use +=, so
                // a second call attaches each handler twice.
                if (i_confirmDocumentEvent != null
                    && i_removeMonitoringFolderEvent != null
                    && i_updateSeitonFaxMonitorTargetEvent != null)
                {
                    CDtNewArrivalDataManager.Instance.ConfirmDocument += i_confirmDocumentEvent;
                    CDtNewArrivalDataManager.Instance.RemoveMonitoringFolder += i_removeMonitoringFolderEvent;
                    CDtNewArrivalDataManager.Instance.UpdateSeitonFaxMonitorTarget += i_updateSeitonFaxMonitorTargetEvent;
                    CDtAutoExecutionFilesManager.Instance.UpdateAutoExecutionFilesStatusUIDelegate = i_updateAutoExecutionItemStatusEvent;

                    return;
                }

                CDtDefines.Logger.LogComment(1u, SET_EVENT_HANDLER_ERROR_LOG_DATA);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Set Event Handler.
        /// </summary>
        /// <param name="i_newArrivalAutoExecutionTaskEvent">New arrival auto-execution task event.</param>
        public void SetEventHandler(NewArrivalAutoExecutionTaskEventHandler i_newArrivalAutoExecutionTaskEvent)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // A null handler is ignored. A repeated call attaches the same handler again.
                if (i_newArrivalAutoExecutionTaskEvent != null)
                {
                    CDtNewArrivalDataManager.Instance.NewArrivalAutoExecutionTaskEventHandler += i_newArrivalAutoExecutionTaskEvent;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region internal method
        /// <summary>
        /// shut down event handler.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void shutdownEventHandler(object sender, EventArgs e)
        {
            // This is synchronous: the exit click waits until the browser shutdown action has
            // finished on s_dispatcher, which Start sets.
            s_dispatcher.Invoke(m_shutdownBrowser);
        }

        /// <summary>
        ///  Method for updating list of notification window and folder list.
        /// </summary>
        /// <param name="i_updateFileItemsList">
        /// File name list which should be update.
        /// </param>
        /// <param name="i_isWorkingFolder">
        /// The parameter is the flag of whether the folder to be updated is work folder or not.
        /// </param>
        /// <param name="i_updateDataType">
        /// New arrival data update data type.
        /// </param>
        internal void UpdateDocumentMonitorWindowProcess(
            object i_updateFileItemsList,
            bool i_isWorkingFolder,
            DtNewArrivalUpdateDataTypes i_updateDataType)
        {
            // i_updateFileItemsList is untyped, and the expected runtime type depends on
            // i_isWorkingFolder and the update type. If the cast gives null or the type is not
            // handled in that branch, nothing is queued and nothing is reported.
            CDtNewArrivalUpdateQueueData newArrivalUpdateQueueData = null;

            var updateDataList = i_updateFileItemsList as List<string>;

            if (i_isWorkingFolder)
            {
                switch (i_updateDataType)
                {
                    case DtNewArrivalUpdateDataTypes.Add:
                    case DtNewArrivalUpdateDataTypes.Updated:
                    case DtNewArrivalUpdateDataTypes.Deleted:
                    {
                        // In the working folder the document types expect a Dictionary<string,
                        // string>.
                        var fileInformationCollection = i_updateFileItemsList as Dictionary<string, string>;
                        if (null != fileInformationCollection)
                        {
                            newArrivalUpdateQueueData =
                                new CDtNewArrivalUpdateQueueData(i_updateDataType, fileInformationCollection);
                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                        }

                        break;
                    }

                    case DtNewArrivalUpdateDataTypes.UpdateDocumentName:
                    {
                        // Exactly three strings are expected; any other count is dropped silently.
                        if (updateDataList != null && 3 == updateDataList.Count)
                        {
                            newArrivalUpdateQueueData =
                                new CDtNewArrivalUpdateQueueData(updateDataList[0], updateDataList[1], updateDataList[2]);
                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                        }
                    
                        break;
                    }
                    
                    case DtNewArrivalUpdateDataTypes.MonitorTargetViewCacheClear:
                    case DtNewArrivalUpdateDataTypes.MonitorTargetFileCacheClear:
                    case DtNewArrivalUpdateDataTypes.Check:
                    case DtNewArrivalUpdateDataTypes.ClearCollection:
                        {
                            newArrivalUpdateQueueData =
                                new CDtNewArrivalUpdateQueueData(i_updateDataType);
                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                            break;
                        }
                }
            }
            else
            {
                // Outside the working folder most types expect a single path string; the
                // list-based types use updateDataList.
                var executablePath = i_updateFileItemsList as string;
                
                switch (i_updateDataType)
                {
                    case DtNewArrivalUpdateDataTypes.CheckAll:
                    case DtNewArrivalUpdateDataTypes.ChangeNewArrivalPosition:
                       {
                            // This type needs no payload, and i_updateFileItemsList is ignored.
                            newArrivalUpdateQueueData = new CDtNewArrivalUpdateQueueData(i_updateDataType, string.Empty);
                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                            break;
                        }

                    case DtNewArrivalUpdateDataTypes.MonitorTargetViewCacheClear:
                    case DtNewArrivalUpdateDataTypes.MonitorTargetFileCacheClear:
                    case DtNewArrivalUpdateDataTypes.UnsetFolderMonitoring:
                    case DtNewArrivalUpdateDataTypes.Check:
                    case DtNewArrivalUpdateDataTypes.AutoExecutionTargetFolderViewCacheReload:
                    case DtNewArrivalUpdateDataTypes.SoundStop:
                    case DtNewArrivalUpdateDataTypes.NotificationWindowFailedFileArrivalUpdate:
                    {
                        if (null != executablePath)
                        {   
                            newArrivalUpdateQueueData =
                                new CDtNewArrivalUpdateQueueData(i_updateDataType, executablePath);
                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                        }
                        break;
                    }
                    
                    case DtNewArrivalUpdateDataTypes.AutoExecutionFileUpdate:
                    case DtNewArrivalUpdateDataTypes.AutoExecutionFileUpdateAndReExecute:
                    case DtNewArrivalUpdateDataTypes.AutoExecutionFileUpdateAndFileDeletion:
                        {
                            if (null != executablePath)
                            {
                                newArrivalUpdateQueueData =
                                    new CDtNewArrivalUpdateQueueData(
                                    DtNewArrivalFolderTypes.AutoExecutionFolder,
                                    i_updateDataType,
                                    executablePath);
                                CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                            }
                            break;
                        }

                    case DtNewArrivalUpdateDataTypes.AutoExecutionConfirm:
                    case DtNewArrivalUpdateDataTypes.AutoExecutionReExecute:
                    case DtNewArrivalUpdateDataTypes.AutoExecutionRemove:
                    case DtNewArrivalUpdateDataTypes.AutoExecutionMonitorTargetViewCacheClear:
                        {
                            if (null != updateDataList)
                            {
                                newArrivalUpdateQueueData =
                                    new CDtNewArrivalUpdateQueueData(
                                    DtNewArrivalFolderTypes.AutoExecutionFolder,
                                    i_updateDataType,
                                    updateDataList);
                                CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                            }
                            break;
                        }

                    case DtNewArrivalUpdateDataTypes.Add:
                    case DtNewArrivalUpdateDataTypes.Updated:
                    case DtNewArrivalUpdateDataTypes.Deleted:
                        {
                            if (null != updateDataList)
                            {
                                newArrivalUpdateQueueData =
                                    new CDtNewArrivalUpdateQueueData(i_updateDataType, updateDataList);
                                CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                            }
                            break;
                        }

                    case DtNewArrivalUpdateDataTypes.UnRead:
                    case DtNewArrivalUpdateDataTypes.Read:
                    case DtNewArrivalUpdateDataTypes.ReadDocument:
                    case DtNewArrivalUpdateDataTypes.ExecuteRefreshTargetNodeUpdate:
                    case DtNewArrivalUpdateDataTypes.MonitorItemDeletion:
                        {
                            if (null != updateDataList)
                            {
                                newArrivalUpdateQueueData =
                                    new CDtNewArrivalUpdateQueueData(i_updateDataType, updateDataList);
                                CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                                    
                                try
                                {
                                    // The first entry is the path used for the target lookup. For
                                    // DeleteonlyMonitorTarget and SeitonFaxMonitorTarget a
                                    // file-cache clear for the category path is queued after the
                                    // item update, so the queue sees the update first.
                                    if (updateDataList.Count > 0)
                                    {
                                        var categorySearchConditionPath = CDtCommonDataUtility.GetCategorySearchConditionFullLocation(updateDataList[0]);
                                        var monitorTargetType = 
                                            CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(
                                            string.Empty, categorySearchConditionPath);
                                        if (monitorTargetType.Equals(DtMonitorTargetType.DeleteonlyMonitorTarget)
                                            || monitorTargetType.Equals(DtMonitorTargetType.SeitonFaxMonitorTarget))
                                        {
                                            newArrivalUpdateQueueData =
                                                new CDtNewArrivalUpdateQueueData(
                                                DtNewArrivalUpdateDataTypes.MonitorTargetFileCacheClear,
                                                categorySearchConditionPath);
                                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                                        }
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // A failed lookup is only logged. The item update above is
                                    // already queued and stays queued.
                                    CDtDefines.Logger.LogErrorException(exception);
                                }
                            }
                            break;
                        }

                    case DtNewArrivalUpdateDataTypes.UpdateDocumentName:
                        {
                        // Only null is checked, so the list needs at least two entries or the
                        // indexer throws ArgumentOutOfRangeException. Unlike the working-folder
                        // case, a third entry is ignored.
                        if (null != updateDataList)
                            {
                            newArrivalUpdateQueueData =
                                new CDtNewArrivalUpdateQueueData(updateDataList[0], updateDataList[1]);
                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                            }

                        break;
                        }
                    case DtNewArrivalUpdateDataTypes.UpdateBrowserShowNewArrivalWindow:
                        {
                            // This is queued with an empty payload whatever the argument holds.
                            newArrivalUpdateQueueData = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.UpdateBrowserShowNewArrivalWindow, string.Empty);
                            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Update Document Monitor Event Process
        /// </summary>
        /// <param name="i_isEventEnable">Event Enable Flag.</param>
        /// <param name="i_monitorFolderPath">Monitor Folder Path.</param>
        /// <param name="i_cabinetPath">Cabinet Path.</param>
        internal void UpdateDocumentMonitorEventProcess(
            bool i_isEventEnable,
            string i_monitorFolderPath,
            string i_cabinetPath)
        {
            // The public entry always runs synchronously; only Start uses the asynchronous path.
            updateDocumentMonitorEventProcess(
                i_isEventEnable,
                i_monitorFolderPath,
                i_cabinetPath,
                true);
        }

        /// <summary>
        /// Update Document Monitor Event Process
        /// </summary>
        /// <param name="i_isEventEnable">Event Enable Flag.</param>
        /// <param name="i_monitorFolderPath">Monitor Folder Path.</param>
        /// <param name="i_cabinetPath">Cabinet Path.</param>
        /// <param name="i_isRunWorkerSync">Is Background Worker Sync</param>
        private void updateDocumentMonitorEventProcess(
            bool i_isEventEnable,
            string i_monitorFolderPath,
            string i_cabinetPath,
            bool i_isRunWorkerSync)
        {
            // The worker is created once and reused until disposeDocumentMoniorBasis. The
            // synchronous path uses the static RunWorkerSync with the given arguments. The
            // asynchronous path passes only true and does not use the folder and cabinet paths.
            if (m_eventBackgroundWorker == null)
            {
                m_eventBackgroundWorker = new CDtUpdateItemEventBusinessWorker();
            }

            if (i_isRunWorkerSync)
            {
                CDtUpdateItemEventBusinessWorker.RunWorkerSync(
                    i_isEventEnable,
                    i_monitorFolderPath,
                    i_cabinetPath);
            }
            else
            {
                m_eventBackgroundWorker.RunWorkerAsync(true);
            }
        }

        /// <summary>
        /// delegate of UpdateDocumentMonitorEventProcess
        /// </summary>
        /// <param name="i_isEventEnable">is event enable</param>
        /// <param name="i_monitorFolderPath">monitor folder path</param>
        /// <param name="i_cabinetPath">cabinet Path</param>
        internal delegate void UpdateDocumentMonitorEventDelegate(
            bool i_isEventEnable,
            string i_monitorFolderPath,
            string i_cabinetPath);

        /// <summary>
        /// Delegate of UpdateDocumentMonitorWindowProcess.
        /// </summary>
        /// <param name="i_removeFileItemsList">file items list</param>
        /// <param name="i_isWorkingFolder">is working folder</param>
        /// <param name="i_updateDataType">update data type</param>
        internal delegate void UpdateDocumentMonitorWindowDelegate(
            object i_removeFileItemsList,
            bool i_isWorkingFolder,
            DtNewArrivalUpdateDataTypes i_updateDataType);

        /// <summary>
        /// Delegate of NotificationWindowUpdateProcess.
        /// </summary>
        internal delegate void NotificationWindowUpdateDelegate(
            CDtNewArrivalDataObservableCollection i_newArrivalCollection,
            List<CDtNewFolderNotificationItem> i_failedFolderList,
            bool i_isNeedDisplayNewArrival,
            bool i_isNewFailedArrival,
            CDtNotificationSoundData i_soundData,
            bool i_isMainIconNotifyMode,
            bool i_isShowNewArrivalWindow,
            bool i_isCloseDisplay,
            DtNotificationType i_notificationType);

        /// <summary>
        /// Delegate of ShowXMLAccessFailedMessage.
        /// </summary>
        /// <param name="isXMLWriteFailed">Is XML Write failed.</param>
        /// <param name="isMonitorFolder">Is Monitor Folder.</param>
        internal delegate void XMLAccessFailedDeleagte(bool isXMLWriteFailed, bool isMonitorFolder);

        /// <summary>
        /// Delegate of TimerStartProcess.
        /// </summary>
        internal delegate void TimerStartDelegate();

        /// <summary>
        /// Delegate of updating browser window.
        /// </summary>
        /// <param name="i_addFileItemList">added file item list</param>
        internal delegate void UpdateBrowserWindowDelegate(object i_addFileItemList);

        /// <summary>
        /// Getter of updating document monitor event process method.
        /// </summary>
        public Delegate UpdateDocumentMonitorEventBrowserProcessDelegate
        {
            // This is null until Start assigns it.
            get { return UpdateDocumentMonitorEventProcessDelegate; }
        }

        /// <summary>
        /// Update AutoExecution watch event monitoring
        /// </summary>
        public static Action<bool, string, string> UpdateAutoExecutionWatchEventDelegate
        {
            // This comes straight from CDtNewArrivalDataManager; this class adds nothing to it.
            get { return CDtNewArrivalDataManager.UpdateAutoExecutionWatchEvent; }
        }

        /// <summary>
        /// Method for updating notification window and folder list.
        /// </summary>
        /// <param name="i_newArrivalCollection">
        /// The new arrival collection which should be shown on notification window.
        /// </param>
        /// <param name="i_failedFolderList">
        /// The failed folder list that should be shown on notification window.
        /// </param>
        /// <param name="i_isNeedDisplayNewArrival">
        /// Whether the new arrival status should be shown on notification window.
        /// </param>
        /// <param name="i_isNewFailedArrival">
        /// Whether new failed file arrival occur.
        /// </param>
        /// <param name="i_soundData">
        /// Notification sound data.
        /// </param>
        /// <param name="i_isMainIconNotifyMode">
        /// Whether main icon should be shown in notification mode or not.
        /// </param>
        /// <param name="i_isShowNewArrivalWindow">
        /// Whether new arrival window should be shown.
        /// </param>
        /// <param name="i_isCloseDisplay">
        /// Whether need to close displayed new arrival window.
        /// </param>
        /// <param name="i_notificationType">Notification type.</param>
        internal void NotificationWindowUpdateProcess(
            CDtNewArrivalDataObservableCollection i_newArrivalCollection,
            List<CDtNewFolderNotificationItem> i_failedFolderList,
            bool i_isNeedDisplayNewArrival,
            bool i_isNewFailedArrival,
            CDtNotificationSoundData i_soundData,
            bool i_isMainIconNotifyMode,
            bool i_isShowNewArrivalWindow,
            bool i_isCloseDisplay,
            DtNotificationType i_notificationType)
        {
            // None never overwrites the remembered type, so the last real notification type is
            // kept until showNewArrivalLog resets it. That type decides which history tab opens.
            if (!i_notificationType.Equals(DtNotificationType.None))
            {
                m_currentNotificationStatus = i_notificationType;
            }

            // show new arrival, failed folder and notification sound.
            m_notificationWindowManager.ExecuteNotify(
                i_newArrivalCollection,
                i_failedFolderList,
                i_isNeedDisplayNewArrival,
                i_isNewFailedArrival,
                i_soundData,
                i_isShowNewArrivalWindow,
                i_isCloseDisplay,
                i_notificationType);
            
            // in notification mode icon.
            if (i_isMainIconNotifyMode == true
                && CDtSettigInfoHandler.TaskTraySetting.IsDisplayNewArrivalIcon == true)
            {
                // Notify mode needs both the caller's request and the IsDisplayNewArrivalIcon
                // setting.
                m_mainIcon.DisplayNotifyMode();
            }

            // change icon to normal mode.
            if (m_notificationWindowManager.HasNotificationOnWindow() == false && null != m_mainIcon)
            {
                // This runs after the check above. When nothing is left on the notification
                // window, the icon ends in normal mode even if notify mode was just requested.
                m_mainIcon.DisplayNormalMode();
            }
        }

        /// <summary>
        /// XML Access failed delegate
        /// </summary>
        /// <param name="isXMLWriteFailed">Is XML Write failed.</param>
        /// <param name="isMonitorFolder">Is Monitor Folder, if false Is Monitor target.</param>
        internal void ShowXMLAccessFailedMessage(Boolean isXMLWriteFailed, Boolean isMonitorFolder)
        {
            // When the new-arrival window exists, the message box is owned by it; otherwise it has
            // no owner. Both branches use the same message pairs: one for a write failure on a
            // monitor folder, one for a write failure on a monitor target, and one for any other
            // access failure.
            if (m_notificationWindowManager != null && m_notificationWindowManager.GetNewArrivalWindow != null)
            {
                var parent = this.m_notificationWindowManager.GetNewArrivalWindow;

                if (isXMLWriteFailed)
                {
                    if (isMonitorFolder)
                    {
                        CDtMessageBoxHelper.ShowMessageBox(parent, false, "MG_TDM_0031", "TDM300004");
                    }
                    else
                    {
                        CDtMessageBoxHelper.ShowMessageBox(parent, false, "MG_TDM_0032", "TDM300005");
                    }
                }
                else
                {
                    CDtMessageBoxHelper.ShowMessageBox(parent, false, "MG_TDM_0010", "TDM300006");
                }
            }
            else
            {
                if (isXMLWriteFailed)
                {
                    if (isMonitorFolder)
                    {
                        CDtMessageBoxHelper.ShowMessageBox(
                            false, "MG_TDM_0031", "TDM300004");
                    }
                    else
                    {
                        CDtMessageBoxHelper.ShowMessageBox(
                            false, "MG_TDM_0032", "TDM300005");
                    }
                }
                else
                {
                    CDtMessageBoxHelper.ShowMessageBox(
                        false, "MG_TDM_0010", "TDM300006");
                }
            }
        }

        /// <summary>
        /// Start the timer of monitoring new arrival.
        /// </summary>
        internal void TimerStartProcess()
        {
            // This restarts the timer with the interval already set and does not check the display
            // lock; the tick handler does that. It does nothing before Start has created the
            // timer.
            if (null != m_newArrivalTimer)
            {
                m_newArrivalTimer.Start();
            }
        }
        #endregion

        #region private helper method

        /// <summary>
        /// This method set all information by loading setting files.
        /// </summary>
        private void setSettingInfo()
        {
            setAppSetting();
            setUserSetting();
        }

        /// <summary>
        /// This method set application setting information by loading "Application.setting".
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException">
        /// If "Application.setting" file does not existed.
        /// </exception>
        /// <exception cref="CDtMonitorTargetSettingException">
        /// If value of application setting was out of range.
        /// </exception>
        /// <exception cref="CDtMonitorXmlLoadException">
        /// If load was failed or file does not existed.
        /// </exception>
        private void setAppSetting()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // monitor tool setting instance.
				CDtMonitorToolSetting monitorToolSetting = CDtMonitorToolSettingHandler.Instance.Setting;

                // When the monitor tool setting failed to load, the target limits and the sound
                // play time keep their current values, and nothing is reported here.
                if (monitorToolSetting.IsSuccess)
                {
                    // set max number of folders.
                    setMaxNumberOfMonitorTargets(
                        monitorToolSetting.NumOfFolder, monitorToolSetting.NumOfSeitonFaxTarget);

                    // Set Notification Sounds Play Time.
                    m_notificationWindowManager.SoundPlayTime = monitorToolSetting.PlayTimeOfNotifySound;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// This method set user setting information by loading "Application.setting 
        /// Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettings".
        /// </summary>
        /// <exception cref="System.Security.SecurityException">
        /// security violation.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// If I/O errors are occurred such as network errors
        /// or if the stream is closed.
        /// </exception>
        /// <exception cref="System.UnauthorizedAccessException">
        /// If the "Application.setting" file cannot be accessed.
        /// </exception>
        /// <exception cref="CDtBaseXmlLoadException">
        /// If load was failed or file does not existed.
        /// </exception>
        /// <exception cref="System.Configuration.ConfigurationException">
        /// If "Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettings" does not contains XML
        /// or does not contains appropriate name.
        /// </exception>
        /// <exception cref="System.OutOfMemoryException">
        /// If there is not enough memory to continue the execution of the program.
        /// </exception>
        private void setUserSetting()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // A missing file gets defaults, which are then written out. On a caught exception
                // the defaults are applied but not saved. If SaveSettingInfo itself throws one of
                // these, the defaults are applied a second time and stay unsaved. Other exception
                // types propagate out of Start.
                if (File.Exists(CDtSettigInfoHandler.SettingFileName))
                {
                    // set setting information for notification window.
                    m_monitorNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival;
                    m_newArrivalIntarval = CDtSettigInfoHandler.TaskTraySetting.MonitorIntaval;
                    m_isFolderAlwaysDisplayed = CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed;

                    // set setting information.
                    m_notificationWindowManager.SetSettingInfo();
                    m_newArrivalManager.SetSettingInfo();
                }
                else
                {
                    // set default user setting.
                    setDefaultUserSetting();

                    // save setting information.
                    CDtSettigInfoHandler.SaveSettingInfo();
                }
            }
            catch (SecurityException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // set default user setting.
                setDefaultUserSetting();
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // set default user setting.
                setDefaultUserSetting();
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // set default user setting.
                setDefaultUserSetting();
            }
            catch (CDtBaseXmlLoadException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // set default user setting.
                setDefaultUserSetting();
            }
            catch (ConfigurationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // set default user setting.
                setDefaultUserSetting();
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // set default user setting.
                setDefaultUserSetting();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        
        /// <summary>
        /// This method is called if load process of "Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettings" went wrong.
        /// </summary>
        private void setDefaultUserSetting()
        {
            // Both m_notificationWindowManager and m_newArrivalManager are required; in Start both
            // exist before setSettingInfo runs.
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

            // default user setting.
            CDtSettigInfoHandler.DefaultUserSetting();

            // setting information for notification window.
            m_monitorNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival;
            m_newArrivalIntarval = CDtSettigInfoHandler.TaskTraySetting.MonitorIntaval;
            m_isFolderAlwaysDisplayed = CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed;
            m_notificationWindowManager.SetSettingInfo();
            m_newArrivalManager.SetSettingInfo();

            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
        }

        /// <summary>
        /// This method set target information and folder information from 
        /// "Application.setting.AppSetting.ET2_DocumentMonitor.MaxNumbers.NumberOfMonitorTargets"
        /// and "Application.setting.TargetsAndExecutableFiles.xml".
        /// </summary>
        /// <param name="i_numOfTargets">from Application.setting file</param>
        /// <param name="i_numOfSeitonFaxTargets">from Application.setting file</param>
        private static void setMaxNumberOfMonitorTargets(int i_numOfTargets, int i_numOfSeitonFaxTargets)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "DocumentMonitorMain." + CIwLogger.GetMethodName(),
                    "i_numOfTargets{0} i_numOfSeitonFaxTargets{1}",
                    i_numOfTargets, i_numOfSeitonFaxTargets);

                // set max number of monitor targets.
                CDtMoniTargetHandlerManager.Instance.SetMaximumNumberOfTargets(i_numOfTargets, i_numOfSeitonFaxTargets);
                // The message flag is cleared only when the target file could be written. This
                // class never sets it to true.
                if (!CDtMoniTargetHandlerManager.Instance.IsWriteAccessFailed)
                {
                    DocumentMonitorMain.IsShowTargetXMLWriteAccessFailedMessage = false;   
                }
            }
            catch (CDtMonitorXmlLoadException exception)
            {
                // Of the caught failures, only an XML load failure shows a message. A missing file
                // or an out-of-range limit is only logged, and startup goes on.
                CDtDefines.Logger.LogErrorException(exception);
                CDtTaskTrayUtility.ShowRetrieveTargetDifinitionMessage();
            }
            catch (System.IO.FileNotFoundException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CDtMonitorTargetSettingException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {   
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "DocumentMonitorMain." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// This method set user interface setting information from "UISetting.setting".
        /// </summary>
        /// <exception cref="System.Security.SecurityException">
        /// security violation.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// If I/O errors are occurred such as network errors
        /// or if the stream is closed.
        /// </exception>
        /// <exception cref="CDtBaseXmlLoadException">
        /// If load was failed or file does not existed.
        /// </exception>
        private void setUISettingInfo()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());
                
                // This runs inside the dispatched startup action, right after the history window
                // is created. Without the file, the history window and the notification window
                // location keep their defaults.
                if (File.Exists(CDtSettigInfoHandler.UISettingFileName))
                {
                    // set user interface setting information.
                    m_historyWindow.SetUISettingInfo(CDtSettigInfoHandler.TaskTrayUISetting);

                    // set notification window's top, left, height and width.
                    CDtWindowLocation location = new CDtWindowLocation();

                    location.Top = CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowTop;
                    location.Left = CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowLeft;
                    location.Height = CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowHeight;
                    location.Width = CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowWidth;

                    CDtNotificationWindowLocation.GetInstance().SetLocation(location);   
                }
            }
            catch (System.Security.SecurityException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (System.IO.IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (CDtBaseXmlLoadException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// This method saves user interface setting information to setting file.
        /// </summary>
        /// <exception cref="System.Security.SecurityException">
        /// security violation.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// If I/O errors are occurred such as network errors
        /// or if the stream is closed.
        /// </exception>
        /// <exception cref="CDtBaseXmlLoadException">
        /// If load was failed or file does not existed.
        /// </exception>
        private void saveUISettingInfo()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // read ui setting information in history window, and copy to task tray ui setting object.
                m_historyWindow.InsertUISettingInfoForSave(CDtSettigInfoHandler.TaskTrayUISetting);

                // read size of location information in notification window, and copy to task tray ui setting object.
                CDtNotificationWindowLocation location = CDtNotificationWindowLocation.GetInstance();
                // The notification window's position and size are copied into the settings before
                // SaveUISettingInfo writes them. The expand state is copied only when the manager
                // returns a dictionary. Failures are only logged, so Close goes on.
                if (null != location)
                {
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowTop = location.GetLocation().Top;
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowLeft = location.GetLocation().Left;
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowHeight = location.GetLocation().Height;
                    CDtSettigInfoHandler.TaskTrayUISetting.NotificationWindowWidth = location.GetLocation().Width;
                }

                // get the expansion flag of the new arrival document item.
                if (null != m_notificationWindowManager)
                {
                    Dictionary<string, bool> newDocumentMonitorExpand  = m_notificationWindowManager.GetExpandData();
                    if (null != newDocumentMonitorExpand)
                    {
                        CDtSettigInfoHandler.TaskTrayUISetting.SetAllExpandStatus(newDocumentMonitorExpand);
                    }
                }

                // save task tray ui setting information object to setting file.
                CDtSettigInfoHandler.SaveUISettingInfo();
            }
            catch (CDtBaseXmlLoadException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (SecurityException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// set timer that update log information.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// If the specified interval is negative.
        /// </exception>
        private void setUpdateLogTimer()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                m_updateLogTimer = new DispatcherTimer();
                m_updateLogTimer.Tick += new EventHandler(updateLogTimerTickEventHandler);
                DateTime nownow = new DateTime();
                DateTime tomorrow = new DateTime();
                nownow = System.DateTime.Now;
                // The first tick is set for the coming midnight. For example, started at 21:15:00,
                // the wait is 2 h 45 min. updateLogTimerTickEventHandler then switches to one day,
                // so UpdateLog runs at each midnight after that.
                tomorrow = System.DateTime.Today;
                tomorrow = tomorrow.AddDays(1);
                TimeSpan wait = tomorrow - nownow;
                // If the clock gives no positive wait, the timer is never started and this timer
                // never updates the log.
                if (wait > TimeSpan.Zero)
                {
                    m_updateLogTimer.Interval = wait;
                    m_updateLogTimer.Start();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// set time interval that monitor new arrival.
        /// </summary>
        /// <exception cref="System.OverflowException">
        /// If the interval cannot be constructed from value which parse value in
        /// "Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettings Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettingsmonitor intaval".
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// If the interval does not belong to the lower boundary 
        /// and upper boundary from "MinTimerMillisecond" to "MaxTimerMillisecond".
        /// </exception>
        /// <exception cref="System.Exception">
        /// Uncategorized exceptions.
        /// </exception>
        private void setNewArrivalTimerIntarval()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // m_newArrivalIntarval is in minutes: 10.0 gives ten minutes, 0.5 gives 30
                // seconds. FromMinutes throws OverflowException beyond TimeSpan's range. The
                // Interval setter throws ArgumentOutOfRangeException above Int32.MaxValue
                // milliseconds, about 35,791 minutes.
                TimeSpan timeSpan = TimeSpan.FromMinutes(m_newArrivalIntarval);
                
                // Zero or a negative value leaves the timer unstarted and its interval unchanged.
                if (timeSpan > TimeSpan.Zero)
                {
                    m_newArrivalTimer.Interval = timeSpan;
                    m_newArrivalTimer.Start();
                }
            }
            catch (System.OverflowException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// set timer that monitor screen saver.
        /// </summary>
        /// <exception cref="System.OverflowException">
        /// If the interval cannot be constructed from value which parse value in
        /// "Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettings monitor 
        /// intaval".
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// If the interval does not belong to the lower boundary 
        /// and upper boundary from "MinTimerMillisecond" to "MaxTimerMillisecond".
        /// </exception>
        /// <exception cref="System.Exception">
        /// Uncategorized exceptions.
        /// </exception>
        private void setMonitorScreenSaverTimer()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Polling every 30 seconds means a check held back by a lock or screen saver
                // resumes up to 30 seconds after the display is free again.
                TimeSpan timeSpan = TimeSpan.FromSeconds(30);
                
                // A DispatcherTimer ticks on the dispatcher of the thread that creates it. This
                // one, like m_updateLogTimer, is created on the thread that calls Start, while
                // m_newArrivalTimer is created through i_dispatcher. Its ticks fire only while
                // that thread runs a dispatcher loop.
                m_monitorScreenSaverTimer = new DispatcherTimer();
                m_monitorScreenSaverTimer.Tick += new EventHandler(monitorScreenSaverTimerTickEventHandler);
                m_monitorScreenSaverTimer.Interval = timeSpan;
                m_monitorScreenSaverTimer.Start();
            }
            catch (System.OverflowException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// set timer that monitor new arrival.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// If the interval does not belong to the lower boundary 
        /// and upper boundary from lower boundary 
        /// and upper boundary from "MinTimerMillisecond" to "MaxTimerMillisecond".
        /// </exception>
        /// <exception cref="System.Exception">
        /// Uncategorized exceptions.
        /// </exception>
        private void setNewArrivalTimer()
        {
            try
            {
                // This sets the interval and starts the timer, then runs one check at once through
                // the tick handler, which stops the timer again. The next check waits until the
                // timer is started again. The handler gets a null sender and null arguments and
                // must not use them.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // set time interval.
                setNewArrivalTimerIntarval();

                // execute new document arrival manager to check new arrival immediately.
                newArrivalTimerTickEventHandler(null, null);
            }
            catch (System.OverflowException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        
        /// <summary>
        /// This method open history log window information from log file.
        /// </summary>
        private void showNewArrivalLog()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());
                // set log information.
                m_historyWindow.UpdateLog();

                CDtBrowserCooperationData.Instance.UpdateForHistoryLog();

                // show history window.
                m_historyWindow.Show();
                m_historyWindow.WindowState = WindowState.Normal;
                m_historyWindow.Activate();

                // The import tab opens only after an import notification; every other type,
                // including None, opens the new-document tab. The remembered type is then reset,
                // so the next open without a notification shows the new-document tab.
                if (m_currentNotificationStatus == DtNotificationType.NEWARRIVAL)
                {
                    m_historyWindow.tabControl.SelectedItem = m_historyWindow.tabNewDoc;
                    m_historyWindow.ListViewNewDoc.Items.MoveCurrentToFirst();
                    m_historyWindow.tabNewDoc.Focus();
                }
                else if (m_currentNotificationStatus == DtNotificationType.IMPORT)
                {
                    m_historyWindow.tabControl.SelectedItem = m_historyWindow.tabImport;
                    m_historyWindow.ListViewImport.Items.MoveCurrentToFirst();
                    m_historyWindow.tabImport.Focus();
                }
                else
                {
                    m_historyWindow.tabControl.SelectedItem = m_historyWindow.tabNewDoc;
                    m_historyWindow.ListViewNewDoc.Items.MoveCurrentToFirst();
                    m_historyWindow.tabNewDoc.Focus();
                }

                m_currentNotificationStatus = DtNotificationType.None;
            }
            catch (System.InvalidOperationException exception)
            {
                // WPF throws InvalidOperationException when Show is called on a window that has
                // been closed; here it is only logged.
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// TaskTray AutoExecutionary set system settings getting
        /// </summary>
        /// <returns>Task Tray System Settings.</returns>
        private IReadOnlyDictionary<string, object> getTaskTrayAutoExecutionSettings()
        {
            // The dictionary is built fresh on each call from the current settings, so later
            // setting changes are seen without any notification. The key strings must match what
            // the consumer looks up.
            return new Dictionary<string, object> 
            {
                { "IsAutoExecutionStartConfirmationOfExistingFiles", CDtSettigInfoHandler.TaskTraySetting.IsAutoExecutionStartConfirmationOfExistingFiles },
                { "IsUseNonAutoExecutionExtensions", CDtSettigInfoHandler.TaskTraySetting.IsUseNonAutoExecutionExtensions },
                { "NonAutoExecutionExtensions", CDtSettigInfoHandler.TaskTraySetting.NonAutoExecutionExtensions },
            };
        }

        /// <summary>
        /// Update File Execution status of the AutoExecution File Item.
        /// </summary>
        /// <param name="fileItemObject">File item object.</param>
        private void setFileExecutionStatus(object[] fileItemObject)
        {
            // At least four elements are expected: [0] folder path, [1] file path, [2] a boxed
            // DtAutoExecutionTaskStatus, and [3] a CDtAutoExecutionResult or null. The unboxing
            // cast on [2] throws if that element is null or of another type. [0], [1] and [3]
            // become null when of the wrong type.
            if (fileItemObject != null)
            {
                var folderPath = fileItemObject[0] as string;
                var filePath = fileItemObject[1] as string;
                var executionStatus = (DtAutoExecutionTaskStatus)fileItemObject[2];
                var executionResult = fileItemObject[3] as CDtAutoExecutionResult;
                // The time is taken before the status update, so the log entry carries the moment
                // the status arrived.
                var dateTime = DateTime.Now;

                CDtAutoExecutionFilesManager.Instance.SetFileExecutionStatus(folderPath, filePath, executionStatus, executionResult);

                // Only final states are logged; any other status only updates the file status.
                if (executionStatus.Equals(DtAutoExecutionTaskStatus.Completed) ||
                    executionStatus.Equals(DtAutoExecutionTaskStatus.Error))
                {
                    // Folder paths match case-insensitively. When no target matches, or the match
                    // has no cabinet path, the status is updated but no log entry is written.
                    var targetPath = CDtAutoExecutionFolderManager.Instance.TargetList.TargetList.FirstOrDefault(c => c.FolderPath.Equals(folderPath, StringComparison.OrdinalIgnoreCase))?.CabinetPath;

                    if (!string.IsNullOrEmpty(targetPath))
                    {
                        var autoExecutionType = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionType(targetPath, folderPath);

                        var autoExecutionLogFileItem = new CDtAutoExecutionLogFileItem(filePath,
                                                                                       Path.GetFileName(filePath),
                                                                                       executionResult,
                                                                                       autoExecutionType,
                                                                                       executionStatus,
                                                                                       dateTime);

                        var autoExecutionLogEventArgs = new CDtAutoExecutionLogEventArgs();
                        autoExecutionLogEventArgs.AutoExecutionLogFileItem = autoExecutionLogFileItem;
                        // Add runs before save, so the entry is already in the window's log when
                        // it is saved. Both calls marshal synchronously to s_dispatcher.
                        addAutoExecutionLogEventHandler(null, autoExecutionLogEventArgs);
                        saveAutoExecutionLogEventHandler(null, autoExecutionLogEventArgs);
                    }
                }
            }
        }
        #endregion

        #region event handler
        /// <summary>
        /// Notification sound event handler.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        /// <exception cref="System.UnauthorizedAccessException">
        /// If the "Application.setting" file cannot be accessed.
        /// </exception>
        /// <exception cref="System.IO.IOException">
        /// If I/O errors are occurred such as network errors
        /// or if the stream is closed.
        /// </exception>
        /// <exception cref="CDtBaseXmlLoadException">
        /// If load was failed or file does not existed.
        /// </exception>
        /// <exception cref="System.Configuration.ConfigurationException">
        /// If "Application.setting.UserSetting.ET2_DocumentMonitor.DefaultOptionSettings" does not contains XML
        /// or does not contains appropriate name.
        /// </exception>
        /// <exception cref="System.OutOfMemoryException">
        /// If there is not enough memory to continue the execution of the program.
        /// </exception>
        private void notificationSoundEventHandler(object sender, CDtNotificationSoundEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // This turns on the default sound for the notification type and saves the
                // settings; any other type saves without a change. Failures show a message box and
                // are not rethrown.
                if (e.NotificationType == DtNotificationType.NEWARRIVAL)
                {
                    CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundNewArrival = true;
                }
                else if (e.NotificationType == DtNotificationType.IMPORT)
                {
                    CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundImport = true;
                }

                // save setting information.
                CDtSettigInfoHandler.SaveSettingInfo();
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_TDM_0003", "TDM300001");
            }
            catch (IOException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_TDM_0003", "TDM300002");
            }
            catch (CDtBaseXmlLoadException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_TDM_0003", "TDM300003");
            }
            catch (ConfigurationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_TDM_0003", "TDM300003");
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                CDtMessageBoxHelper.ShowMessageBox(
                    false, "MG_TDM_0003", "TDM300003");
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Timer update log tick event handler.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// If the specified interval is negative.
        /// </exception>
        private void updateLogTimerTickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Only the first tick switches to a 24-hour period. Stop and Start make the new
                // interval count from this moment.
                if (m_firstTime)
                {
                    TimeSpan timeSpan = TimeSpan.FromDays(1);
                    m_updateLogTimer.Stop();
                    m_updateLogTimer.Interval = timeSpan;
                    m_updateLogTimer.Start();

                    m_firstTime = false;
                }

                m_historyWindow.UpdateLog();
            }
            catch (System.ArgumentOutOfRangeException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        
        /// <summary>
        ///  Eventhandler of the configured interval time for confirming folders.
        /// </summary>
        /// <param name="sender">Event method object.</param>
        /// <param name="e">Event argument object.</param>
        private void newArrivalTimerTickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                if (m_isDisplayLock != true)
                {
                    if (m_newArrivalTimer != null)
                    {
                        // The timer is stopped before each check, so it works as a one-shot. After
                        // a check it stays stopped until TimerStartProcess or setNewArrivalTimer
                        // starts it again.
                        m_newArrivalTimer.Stop();
                    }

                    // execute new document arrival manager.
                    m_newArrivalManager.Execute();
                    // The flag is cleared only after Execute returns. If Execute throws, a
                    // recorded wait stays as it was.
                    m_onWaitNewArrivalMonitor = false;
                }
                else
                {
                    // While the session is locked or a screen saver runs, the due check is only
                    // recorded. Once the display is free, monitorScreenSaverTimerTickEventHandler
                    // calls setNewArrivalTimer, which restarts the timer and runs the check at
                    // once.
                    m_onWaitNewArrivalMonitor = true;
                    if (m_newArrivalTimer != null)
                    {
                        m_newArrivalTimer.Stop();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// event handler that check if some folders should be updated.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void hotFolderUpdateRequestEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Requests are ignored until the hot folder manager exists; in Start the request
                // event is subscribed before the manager is created.
                if (null != m_hotFolderManager)
                {
                    m_hotFolderManager.WatchOnce();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// event handler that handling session lock.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void sessionSwitchEventHandler(object sender, SessionSwitchEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Only lock and unlock are handled; other reasons such as logon or remote connect
                // leave the flags unchanged. This class and the notification window manager each
                // keep their own copy of the state.
                if (e.Reason == SessionSwitchReason.SessionLock)
                {
                    m_isSessionLock = true;
                    if (null != m_notificationWindowManager)
                    {
                        m_notificationWindowManager.IsSessionLock = true;
                    }

                }
                else if (e.Reason == SessionSwitchReason.SessionUnlock)
                {
                    m_isSessionLock = false;
                    if (null != m_notificationWindowManager)
                    {
                        m_notificationWindowManager.IsSessionLock = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// event handler that handling session display status monitoring.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void monitorScreenSaverTimerTickEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                var screensaverIsRunning = CDtTaskTrayUtility.IsScreenSaverRunning();
                // A display lock is either a locked session, tracked from SessionSwitch, or a
                // running screen saver. Either one holds back new-arrival checks.
                if (m_isSessionLock || screensaverIsRunning)
                {
                    m_isDisplayLock = true;
                    return;
                }

                m_isDisplayLock = false;
                // Only a check that fell due during the lock is replayed; otherwise the timer is
                // left as it is.
                if (m_onWaitNewArrivalMonitor)
                {
                    setNewArrivalTimer();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        ///  Eventhandler notifying departure of new arrival after initialization.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void notifyNewArrivalCompletedEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Update document monitor by the setting it was changed.
        /// </summary>
        private void updateWindowBySettingChanged()
        {
            try
            {
                // This runs on s_dispatcher through checkDocumentMonitorSettingChanged, the thread
                // that owns m_newArrivalTimer. Each cached field is compared with the new setting
                // before it is overwritten, so only transitions take effect.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // frequently refresh notification window and main icon while
                // setting of monitor setting file are being executed.
                m_newArrivalManager.UpdateSetting();
                m_notificationWindowManager.UpdateSetting();

                // refresh DocumentMonitorWindow if setting was changed.
                if (m_isFolderAlwaysDisplayed != CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed
                      && CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed)
                {
                    // This is queued only when IsFolderAlwaysDisplayed turns on; turning it off
                    // queues nothing.
                    var newArrivalUpdateQueueData = 
                        new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.CheckAll, string.Empty);
                    CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
                }
                m_isFolderAlwaysDisplayed = CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed;

                // refresh timer interval if setting of monitor interval was changed.
                if (m_newArrivalIntarval != CDtSettigInfoHandler.TaskTraySetting.MonitorIntaval)
                {
                    // A changed interval is applied and the timer started at once.
                    m_newArrivalIntarval = CDtSettigInfoHandler.TaskTraySetting.MonitorIntaval;
                    setNewArrivalTimerIntarval();
                }

                // If IsMonitorNewArrival setting value has change from off to on, start new arrival timer.
                if (m_monitorNewArrival == false
                    && CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival == true)
                {
                    // If the timer does not exist yet, m_monitorNewArrival stays false, so the
                    // off-to-on change is seen again on the next settings change.
                    if (m_newArrivalTimer != null)
                    {
                        m_monitorNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival;
                        setNewArrivalTimer();
                    }
                }
                // If IsMonitorNewArrival setting value has change from on to off, stop new arrival timer.
                else if (m_monitorNewArrival == true
                    && CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival == false)
                {
                    if (m_newArrivalTimer != null)
                    {
                        m_monitorNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival;
                        m_newArrivalTimer.Stop();

                        // change icon to normal mode.
                        if (m_notificationWindowManager.HasNotificationOnWindow() == false && null != m_mainIcon)
                        {
                            m_mainIcon.DisplayNormalMode();
                        }
                    }
                }
                // Do not change setting value of IsMonitorNewArrival.
                else
                {
                    // With no transition, the cached value is kept in step with the setting.
                    m_monitorNewArrival = CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival;
                }

                // If IsDisplayNewArrivalIcon setting value has change, change main icon setting to normal mode.
                if (CDtSettigInfoHandler.TaskTraySetting.IsDisplayNewArrivalIcon == false)
                {
                    // This applies whenever the setting is off, not only when it has just changed.
                    m_mainIcon.DisplayNormalMode();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Eventhandler that adds log to history window when importing for Hot folder is completed.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="eventArgs">event argument object.</param>
        private void hotFolderImportCompletedEventHandler(object sender, CDtImportCompletedEventArgs eventArgs)
        {
            // Import history is kept only when the setting allows, but the icon always switches to
            // notify mode and the remembered type becomes IMPORT. The sound is skipped while the
            // session is locked.
            if (CDtSettigInfoHandler.TaskTraySetting.IsSaveHistoryImportDocument)
            {
                m_historyWindow.AddImportLog(eventArgs);
            }
            m_currentNotificationStatus = DtNotificationType.IMPORT;

            m_mainIcon.DisplayNotifyMode();

            // play sound.
            if (!m_isSessionLock)
            {
                CDtNotificationSoundData notificationSoundData = m_notificationWindowManager.PrepareSoundDataImport();
                if (null != notificationSoundData)
                {
                    m_notificationWindowManager.PlayNotificationSound(notificationSoundData);
                }
            }
            
            Dictionary<string, string> collection = new Dictionary<string,string>();

            foreach (var folderResult in eventArgs.ImportFolderResults)
            {
                if (null != folderResult)
                {
                    foreach (var importResult in folderResult.ImportResultList)
                    {
                        if (null != importResult) 
                        {
                            // Add throws ArgumentException when two results share a MetaDataPath.
                            // The collection is queued even when it is empty.
                            collection.Add(importResult.MetaDataPath, importResult.DocumentName);
                        }   
                    }
                }
            }
            CDtNewArrivalUpdateQueueData newArrivalUpdateQueueData =
                new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.Add, collection);
            CDtNewArrivalDataManager.Instance.Enqueue(newArrivalUpdateQueueData);
        }

        /// <summary>
        /// Eventhandler for completing initialization of monitor window.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void newArrivalCompletedEventHandler(object sender, CDtNewArrivalEventArgs e)
        {
        }

        /// <summary>
        /// Delegate of Setting normal mode icon
        /// </summary>
        internal delegate void NormalModeIconSettingDelegate();

        /// <summary>
        /// Setting normal mode icon
        /// </summary>
        internal void SetNormalModeIcon()
        {
            if (null != m_mainIcon)
            {
                m_mainIcon.DisplayNormalMode();
            }
        }

        /// <summary>
        /// Eventhandler that adds log to history window.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        /// <exception cref="System.InvalidOperationException">
        /// If the operation file count is zero.
        /// </exception>
        private void newArrivalWindowShowLogEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Create history window.
                showNewArrivalLog();

                // change icon to normal mode.
                if (m_mainIcon.OnNotification == true && null != m_mainIcon)
                {
                    m_mainIcon.DisplayNormalMode();

                    // stop sound.
                    CDtSoundPlayer soundPlayer = CDtSoundPlayer.Instance;
                    if (null != soundPlayer)
                    {
                        soundPlayer.Stop();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Eventhandler that adds log to history window.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        /// <exception cref="System.InvalidOperationException">
        /// If the operation file count is zero.
        /// </exception>
        private void newDocLogOpenEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // Create history window.
                showNewArrivalLog();

                // change icon to normal mode.
                if (m_mainIcon.OnNotification == true && null != m_mainIcon)
                {
                    // This is reached only when the icon was in notify mode; the sound is stopped
                    // together with the icon reset.
                    m_mainIcon.DisplayNormalMode();

                    // stop sound.
                    CDtSoundPlayer soundPlayer = CDtSoundPlayer.Instance;
                    if (null != soundPlayer)
                    {
                        soundPlayer.Stop();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Eventhandler that adds log to history window.
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void showNewDocWindowEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                m_notificationWindowManager.ShowNewArrivalWindow(false, true);

                // change icon to normal mode.
                if (m_mainIcon.OnNotification == true && null != m_mainIcon)
                {
                    // As above, the icon reset and the sound stop happen only while the icon is in
                    // notify mode.
                    m_mainIcon.DisplayNormalMode();

                    // stop sound.
                    CDtSoundPlayer soundPlayer = CDtSoundPlayer.Instance;
                    if (null != soundPlayer)
                    {
                        soundPlayer.Stop();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Eventhadler that fires when the property menu item is clicked.
        /// </summary>
        /// <param name="sender">Event method object.</param>
        /// <param name="e">Event argument object.</param>
        /// <exception cref="System.InvalidOperationException">
        /// This exception occurs when the window is already opened.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// There was one of the following errors:
        /// No <see cref="Selnevel.elroVo.Common.SystemSettings.SystemSettings.SystemSettings.ApplicationType"/>
        /// was specified to the second paramater.
        /// -OR-
        /// The specified <see cref="Selnevel.elroVo.Common.SystemSettings.SystemSettings.SystemSettings.ApplicationType"/>
        /// does not exist in <see cref="DtSSettingDefine.s_applicationSettingDefine"/>.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Occures when a exception occurs other than the exception above.
        /// </exception>
        private void showPropertyEventHandler(object sender, EventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // A non-null dialog means it is already open, because the finally below always
                // clears the field. The click then only restores and activates it.
                if (null != m_documentMonitorSettingDialog)
                {
                    if (m_documentMonitorSettingDialog.WindowState == WindowState.Minimized)
                    {
                        m_documentMonitorSettingDialog.WindowState = WindowState.Normal;
                    }

                    if (!m_documentMonitorSettingDialog.IsActive)
                    {
                        m_documentMonitorSettingDialog.Activate();
                    }

                    return;
                }

                try
                {
                    string appName = Application.Current.TryFindResource("GL_TDM_DOCUMENTMONITOR_APPNAME") as string;
                    // The field is set before ShowDialog. While the dialog is open,
                    // systemSettingChangedEventer sees it and leaves the setting check to this
                    // method.
                    m_documentMonitorSettingDialog =
                    new Selnevel.elroVo.Common.SystemSettings.SystemSettings.View.CDtSystemSettingsDialog(
                        DtApplicationType.DocumentMonitor, appName);

                    m_documentMonitorSettingDialog.Icon = CDtTaskTrayUtility.GetAppIconSource();

                    // SystemSettingsDialog.ShowDialog used so event handling was prepped to close
                    // and process normally.
                    if (null != m_historyWindow)
                    {
                        // The history, notification and version windows are closed before the
                        // modal dialog opens.
                        if (m_historyWindow.IsVisible)
                        {
                            m_historyWindow.Close();
                        }
                    }

                    if (null != m_notificationWindowManager)
                    {
                        m_notificationWindowManager.CloseWindow();
                    }

                    if (null != m_mainIcon)
                    {
                        m_mainIcon.CloseVersionInfoDialog();
                    }

                    // ShowDialog blocks until the dialog closes; the list of updated applications
                    // is read afterwards.
                    m_documentMonitorSettingDialog.ShowDialog();

                    // Check you need to update the setting file of document monitor.
                    Collection<DtApplicationType> updatedApps = m_documentMonitorSettingDialog.GetUpdatedList();
                    bool isCheckChanged = false;

                    if (updatedApps != null)
                    {
                        // The loop stops once both flags are known. General counts for either
                        // application. If IsBrowserSettingChanged is already true from an earlier
                        // change, the loop stops at the first DocumentMonitor or General entry.
                        foreach (DtApplicationType appType in updatedApps)
                        {
                            if (appType.Equals(DtApplicationType.DocumentMonitor) ||
                                appType.Equals(DtApplicationType.General))
                            {
                                isCheckChanged = true;

                                if (IsBrowserSettingChanged)
                                {
                                    break;
                                }
                            }

                            if (appType.Equals(DtApplicationType.Browser) ||
                                appType.Equals(DtApplicationType.General))
                            {
                                IsBrowserSettingChanged = true;

                                if (isCheckChanged)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    if (isCheckChanged)
                    {
                        try
                        {
                            // The check is run here directly because systemSettingChangedEventer
                            // skips it while the dialog field is set. A CDtBrowserXmlSaveException
                            // is swallowed without logging.
                            checkDocumentMonitorSettingChanged();
                        }
                        catch (CDtBrowserXmlSaveException)
                        {   
                        }
                    }
                }
                catch (System.InvalidOperationException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch (System.ArgumentException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                catch (Exception exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }
                finally
                {
                    // The dialog is disposed and cleared on every path, so the next click creates
                    // a new one.
                    if (null != m_documentMonitorSettingDialog)
                    {
                        m_documentMonitorSettingDialog.Dispose();
                    }
                    m_documentMonitorSettingDialog = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Process when setting is changed.
        /// </summary>
        /// <param name="i_apps">Target applications that is changed setting.</param>
        private void systemSettingChangedEventer(Collection<DtApplicationType> i_apps)
        {
            // Nothing happens until Start has set s_dispatcher. IsBrowserSettingChanged is only
            // ever set to true in this class; clearing it is left to whoever reads the property.
            if (null != s_dispatcher)
            {
                foreach (DtApplicationType appType in i_apps)
                {
                    if (appType.Equals(DtApplicationType.DocumentMonitor) ||
                        appType.Equals(DtApplicationType.General))
                    {
                        // This is skipped while the settings dialog is open;
                        // showPropertyEventHandler runs the check itself after the dialog closes.
                        if(m_documentMonitorSettingDialog == null)
                        {
                            checkDocumentMonitorSettingChanged();
                        }
                    }

                    if (appType.Equals(DtApplicationType.Browser) ||
                        appType.Equals(DtApplicationType.General))
                    {
                        IsBrowserSettingChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Run check setting changed.
        /// </summary>
        private void checkDocumentMonitorSettingChanged()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // The settings are reloaded, then the previous snapshot is compared with the new
                // values. The window update runs synchronously on s_dispatcher only when a
                // notification or sound setting differs.
                CDtSettigInfoHandler.LoadSystemSettingSettingFile();

                if (checkSettingChanged(CDtSettigInfoHandler.OldTaskTraySetting))
                {
                    System.Action updateWindowBySettingChangedAction =
                    () =>
                    {
                        updateWindowBySettingChanged();
                    };
                    s_dispatcher.Invoke(updateWindowBySettingChangedAction);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Check setting changed.
        /// </summary>
        /// <param name="i_oldTaskTraySetting">Old setting info.</param>
        /// <returns>If returns true is taken over the setting.</returns>
        private static bool checkSettingChanged(CDtTaskTraySettingInfo i_oldTaskTraySetting)
        {
            bool isTakeoverSetting = false;

            // Both checks always run; neither has side effects, so the result is simply their OR.
            if (isNotificationChanged(i_oldTaskTraySetting))
            {
                isTakeoverSetting = true;
            }

            if (isSoundSettingChanged(i_oldTaskTraySetting))
            {
                isTakeoverSetting = true;
            }
            
            return isTakeoverSetting;
        }

        /// <summary>
        /// Check setting changed of notification setting.
        /// </summary>
        /// <param name="i_oldTaskTraySetting">Old setting info.</param>
        /// <returns>If returns true is taken over the setting.</returns>
        private static bool isNotificationChanged(CDtTaskTraySettingInfo i_oldTaskTraySetting)
        {
            bool isTakeoverSetting = false;

            // Only the fields listed here trigger a refresh. The auto-execution settings are not
            // compared; getTaskTrayAutoExecutionSettings reads them afresh on each call.
            if (i_oldTaskTraySetting.IsMonitorNewArrival != CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival
                || i_oldTaskTraySetting.IsDisplayNewArrivalIcon != CDtSettigInfoHandler.TaskTraySetting.IsDisplayNewArrivalIcon
                || i_oldTaskTraySetting.IsNotifyNewArrival != CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrival
                || i_oldTaskTraySetting.MonitorIntaval != CDtSettigInfoHandler.TaskTraySetting.MonitorIntaval
                || i_oldTaskTraySetting.IsNotifyNewArrivalDocuments != CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments
                || i_oldTaskTraySetting.IsDisplayThumbnail != CDtSettigInfoHandler.TaskTraySetting.IsDisplayThumbnail
                || i_oldTaskTraySetting.IsNotifyImport != CDtSettigInfoHandler.TaskTraySetting.IsNotifyImport
                || i_oldTaskTraySetting.IsFolderAlwaysDisplayed != CDtSettigInfoHandler.TaskTraySetting.IsFolderAlwaysDisplayed
                || i_oldTaskTraySetting.IsWindowAlwaysTopmost != CDtSettigInfoHandler.TaskTraySetting.IsWindowAlwaysTopmost
                || i_oldTaskTraySetting.IsSaveHistoryImportDocument != CDtSettigInfoHandler.TaskTraySetting.IsSaveHistoryImportDocument
                || i_oldTaskTraySetting.IsSaveHistoryNewArrivalDocument != CDtSettigInfoHandler.TaskTraySetting.IsSaveHistoryNewArrivalDocument
                )
            {
                isTakeoverSetting = true;
            }
            
            return isTakeoverSetting;
        }

        /// <summary>
        /// Check setting changed of sound setting.
        /// </summary>
        /// <param name="i_oldTaskTraySetting">Old setting info.</param>
        /// <returns>If returns true is taken over the setting.</returns>
        private static bool isSoundSettingChanged(CDtTaskTraySettingInfo i_oldTaskTraySetting)
        {
            bool isTakeoverSetting = false;

            if (i_oldTaskTraySetting.IsNotifyNewArrivalWithSound != CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalWithSound
                || i_oldTaskTraySetting.IsNotifyImportWithSound != CDtSettigInfoHandler.TaskTraySetting.IsNotifyImportWithSound
                || i_oldTaskTraySetting.IsUseDefaultSoundNewArrival != CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundNewArrival
                || i_oldTaskTraySetting.IsUseDefaultSoundImport != CDtSettigInfoHandler.TaskTraySetting.IsUseDefaultSoundImport
                || i_oldTaskTraySetting.NewArrivalSoundFilePath != CDtSettigInfoHandler.TaskTraySetting.NewArrivalSoundFilePath
                || i_oldTaskTraySetting.ImportSoundFilePath != CDtSettigInfoHandler.TaskTraySetting.ImportSoundFilePath
                )
            {
                isTakeoverSetting = true;
            }

            return isTakeoverSetting;
        }

        /// <summary>
        /// Eventhandler that fires when the Hot Folder monitor shutdown completed
        /// </summary>
        /// <param name="sender">event method object.</param>
        /// <param name="e">event argument object.</param>
        private void hotfolderShutdownCompletedEventHandler(object sender, EventArgs e)
        {
            if (null != m_hotfolderShutdownCompletedEventWaitHandle)
            {
                // The handle is manual-reset: once set it stays signalled, and Close's wait
                // returns at once from then on.
                m_hotfolderShutdownCompletedEventWaitHandle.Set();
            }
        }

        /// <summary>
        /// New arrival add log event handler
        /// </summary>
        /// <param name="i_sender">event method object</param>
        /// <param name="i_args">event args</param>
        private void addNewArrivalLogEventHandler(object i_sender, CDtClearNewArrivalEventArgs i_args)
        {
            // Invoke is synchronous, so the raising thread waits until the history window, owned
            // by s_dispatcher, has added the entries. Nothing happens when new-arrival history is
            // off.
            if (CDtSettigInfoHandler.TaskTraySetting.IsSaveHistoryNewArrivalDocument)
            {
                Action addNewDocLog = 
                    () =>
                    {
                        m_historyWindow.AddNewDocLog(i_args.AddLogDocList);
                    };
                s_dispatcher.Invoke(addNewDocLog);
            }
        }

        /// <summary>
        /// New arrival save log event handler
        /// </summary>
        /// <param name="i_sender">event method object</param>
        /// <param name="i_args">event args</param>
        private void saveNewArrivalLogEventHandler(object i_sender, CDtClearNewArrivalEventArgs i_args)
        {
            if (CDtSettigInfoHandler.TaskTraySetting.IsSaveHistoryNewArrivalDocument)
            {
                Action saveNewDocLog = 
                    () =>
                    {
                        m_historyWindow.SaveNewDocLog();
                    };
                s_dispatcher.Invoke(saveNewDocLog);
            }
        }

        /// <summary>
        /// Add import log event handler
        /// </summary> 
        /// <param name="i_sender">event method object</param>
        /// <param name="i_args">event args</param>
        private void addImportLogEventHandler(object i_sender, CDtImportCompletedEventArgs i_args)
        {
            if (CDtSettigInfoHandler.TaskTraySetting.IsSaveHistoryImportDocument)
            {
                Action addImportDocLog = 
                    () =>
                    {
                        m_historyWindow.AddImportLog(i_args);
                    };
                s_dispatcher.Invoke(addImportDocLog);
            }
        }

        /// <summary>
        /// Auto-execution Folder Error event handler
        /// </summary> 
        /// <param name="i_sender">Sender</param>
        /// <param name="i_args">event args</param>
        private void autoExecutionFolderErrorEventHandler(object i_sender, CDtAutoExecutionFolderErrorEventArgs i_args)
        {
            var tipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            var title = Application.Current.FindResource("GL_TDM_0012_0001") as string;
            var body = Application.Current.FindResource("GL_TDM_0012_1000") as string;

            // The resource strings are looked up even when no error is reported, and FindResource
            // throws if a key is missing.
            if (i_args.Error != DtAutoExecutionFolderError.None)
            {
                // The sleep after the balloon blocks the thread that raised the event for 5
                // seconds.
                m_mainIcon.ShowBalloonTip(tipIcon, title, body);

                // Wait for the transmission of the balloon tip.
                System.Threading.Thread.Sleep(5 * 1000);
            }
        }

        /// <summary>
        /// Add auto-execution log event handler
        /// </summary> 
        /// <param name="i_sender">Sender</param>
        /// <param name="i_args">event args</param>
        private void addAutoExecutionLogEventHandler(object i_sender, CDtAutoExecutionLogEventArgs i_args)
        {
            // Unlike the new-arrival and import handlers, auto-execution entries are added and
            // saved regardless of any history setting.
            Action addAutoExecutionLog = () =>
                                         {
                                             m_historyWindow.AddAutoExecutionLog(i_args.AutoExecutionLogFileItem);
                                         };
            s_dispatcher.Invoke(addAutoExecutionLog);
        }

        /// <summary>
        /// Save auto-execution log event handler
        /// </summary> 
        /// <param name="i_sender">Sender</param>
        /// <param name="i_args">event args</param>
        private void saveAutoExecutionLogEventHandler(object i_sender, CDtAutoExecutionLogEventArgs i_args)
        {
            Action saveAutoExecutionDocLog = () =>
                                             {
                                                 m_historyWindow.SaveAutoExecutionLog();
                                             };
            s_dispatcher.Invoke(saveAutoExecutionDocLog);
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Dispose document monitoring information.
        /// </summary>
        private void disposeDocumentMoniorBasis()
        {
            // The timer is stopped before the history log is saved and the managers are disposed,
            // so no check starts against disposed objects.
            if (m_newArrivalTimer != null && m_newArrivalTimer.IsEnabled)
            {
                m_newArrivalTimer.Stop();
            }
            m_historyWindow.SaveLog();
            m_mainIcon.Dispose();
            m_newArrivalManager.Dispose();

            // Dispose notification window manager.
            m_notificationWindowManager.Dispose();

            // session lock event remove.
            sessionSwitchRemove();

            CDtNewArrivalDataManager.Instance.Dispose();

            if (m_eventBackgroundWorker != null)
            {
                m_eventBackgroundWorker.Dispose();
            }

            if (m_systemSettingUpdateEventer != null)
            {
                m_systemSettingUpdateEventer.Dispose();
            }

            if (m_documentMonitorSettingDialog != null)
            {
                m_documentMonitorSettingDialog.Dispose();
            }
        }

        /// <summary>
        /// Dispose hot folder information.
        /// </summary>
        private void disposeHotFolder()
        {
            // The manager is disposed before the wait handle it signals, so a shutdown
            // notification raised during its disposal still finds a live handle.
            m_hotFolderManager.Dispose();
            m_hotfolderShutdownCompletedEventWaitHandle.Dispose();
        }
        /// <summary>
        /// Dispose resources that document monitor main module uses.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) has already done the work, and the finalizer's Dispose(false) releases
            // nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method dispose resources that document monitor main module uses.
        /// </summary>
        /// <param name="disposing">true if disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                if (disposing)
                {
                    // Order matters here. The monitor part is torn down first, then the hot folder
                    // manager, and the wait handle only after the manager. CanClose is set last,
                    // after disposeDocumentMoniorBasis has saved the history log.
                    disposeDocumentMoniorBasis();
                    disposeHotFolder();
                    m_historyWindow.CanClose = true;
                    CDtNewArrivalDocumentData.Shutdown();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Process for deleting session switch event.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private void sessionSwitchRemove()
        {
            try
            {
                // SystemEvents is static and keeps this instance reachable while the handler is
                // attached. Removing with a new delegate works because delegates compare equal by
                // target and method.
                SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(sessionSwitchEventHandler);
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
            catch (System.Runtime.InteropServices.ExternalException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// This method is destructor.
        /// </summary> 
        ~DocumentMonitorMain()
        {
            // Dispose(false) only logs. Members are released only through Dispose() or Close.
            Dispose(false);
        }
        #endregion
    }
}
