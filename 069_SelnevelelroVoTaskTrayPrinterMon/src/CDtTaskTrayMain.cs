/*
 * Runs the tray side of a printer and fax monitor: it builds the main tray icon, job icons,
 * notification windows, log view model, gadgets and job manager, then reacts to their events.
 * Job-state events fill two per-printer dictionaries, which are merged into one tray status.
 * Completion and fax-receive events use gadget options to decide on an icon, pop-up, gadget notice
 * or sound, and then append a log row. A timer refreshes the logs at midnight and then daily.
 * Session end, the tray Exit menu and an external exit event each unsubscribe job events, save
 * settings and dispose the parts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.JobManager.Trace;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.Gadget;
using Selnevel.elroVo.TaskTray.Utility;
using Point = System.Drawing.Point;
using CDtTaskTrayUtility = Selnevel.elroVo.TaskTray.DocumentMonitor.CDtTaskTrayUtility;
using LogStatusType = Selnevel.elroVo.TaskTray.DocumentMonitor.LogStatusType;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor {
    /// <summary>
    /// Main process class of TaskTray.
    /// </summary>
    public class CDtTaskTrayMain : IDisposable
    {
        /// <summary>
        /// Startup switch that opens the gadget printer list. The constructor compares each
        /// command-line argument with it, ignoring case, so "/I" works the same as "/i".
        /// </summary>
        public const string COMMAND_STARTUP_OPTION_PRINTERLIST = "/i";
        /// <summary>
        /// Characters kept by trimInvalidChar when a stored fax number is stripped before
        /// comparison: the ten digits, '#', '*', '.', and 'p' and 't' in either case, seventeen
        /// entries in all. Anything else, such as spaces, hyphens or brackets, is dropped.
        /// </summary>
        private static char[] validChars = new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '#', '*', '.', 'p', 'P', 't', 'T'};

        /// <summary>Module id.</summary>
        private const string s_moduleId = "TPM";

        /// <summary>log.</summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>MainIcon of Task Tray.</summary>
        private CDtMainIcon m_mainIcon;

        /// <summary>JobStatusIcon of Task Tray.</summary>
        private CDtJobIconManager m_jobIconManager;

        /// <summary>NotificationWindow.</summary>
        private CDtNotificationWindowManager m_notificationWindowManager;

        /// <summary>GadgetManager.</summary>
        private GadgetManager m_gadgetManager;

        /// <summary>JobManager.</summary>
        private CDtJobManager m_jobManager;

        /// <summary>LogViewModel.</summary>
        private CDtLogViewModel m_logViewModel;

        /// <summary>Timer of update log.</summary>
        private DispatcherTimer m_updateLogTimer;

        /// <summary>It is true at the first time.</summary>
        private bool m_firstTime;

        /// <summary>setting Windows.</summary>
        private CDtSettingWindow m_settingWindow;

        /// <summary>It is true while the session is locked.</summary>
        private bool m_isSessionLock;

        /// <summary>EventHandler for jobStateChangedEvent.</summary>
        private EventHandler<CDtJobStatusEventArgs> m_jobStateChangedEventHandler = null;

        /// <summary>EventHandler for jobCompletedEvent.</summary>
        private EventHandler<CDtJobStatusEventArgs> m_jobCompletedEventHandler = null;

        /// <summary>EventHandler for faxRecieveEvent.</summary>
        private EventHandler<CDtFaxResultEventArgs> m_faxRecieveEventHandler = null;

        /// <summary>EventHandler for traceErrorEvent.</summary>
        private EventHandler<EventArgs> m_traceErrorEventHandler = null;

        /// <summary>Event handler for when application exit.</summary>
        private CDtProcessExitEventHandler m_exitHandler = null;

        /// <summary>Event monitor.</summary>
        private CDtWindowsEventMonitor m_windowsEventMonitor = null;

        /// <summary>Current job status list.</summary>
        private Dictionary<string, DtJobState> m_currentJobStateList = null;

        /// <summary>Current device status list.</summary>
        private Dictionary<string, DtDeviceStatus> m_currentdeviceStatusList = null;

        /// <summary>State of a current job status.</summary>
        private DtJobState m_jobStatus = DtJobState.None;

        /// <summary>State of a current device status.</summary>
        private DtDeviceStatus m_deviceStatus = DtDeviceStatus.Offline;

        /// <summary>
        /// Initializes a new instance of the CDtTaskTrayMain class.
        /// </summary>
        /// <param name="i_args">Arguments</param>
        [SecurityPermission(SecurityAction.Demand)]
        public CDtTaskTrayMain(string[] i_args)
        {
            // The finally only logs the exit. An exception from any step below propagates to the
            // caller, and the instance is then left with whatever handlers and parts were attached
            // before the failing step.
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // check number of printers
                checkNumberOfPrinter();

                // Initialize event handler.
                m_exitHandler = new CDtProcessExitEventHandler(CDtMonitorConstants.EXIT_EVENT_NAME, processExitRecieveEventHandler);

                // add eventhander
                SystemEvents.SessionEnding += sessionEndingEventHandler;
                // SystemEvents events are static, so these two subscriptions keep this instance
                // reachable until Dispose(true) removes them. The session-switch handler is the
                // only code that sets m_isSessionLock, and it also restarts or shuts down the job
                // manager on console connect and disconnect.
                SystemEvents.SessionSwitch += sessionSwitchEventHandler;

                // Initialize monitor.
                m_windowsEventMonitor = new CDtWindowsEventMonitor(Application.Current.Dispatcher);
                // The monitor is given the UI dispatcher. Its hook events drive
                // windowsHookEventHandler, which raises gadgets top-most while a key is pushed
                // during dragging and releases them afterwards.
                m_windowsEventMonitor.OnWindowsHookEvent += windowsHookEventHandler;

                // Create windows
                m_notificationWindowManager = new CDtNotificationWindowManager();

                // Create LogViewModel.
                m_logViewModel = new CDtLogViewModel();

                // check lite edition. 2017.09.25 Lite Edition injury modify start.
                if (CIwAppEnvironment.GetEdition() == EditionType.Lite)
                {
                    // In the Lite edition the shared system condition and the log view model are
                    // both switched to print-only. This happens before the main icon, gadgets and
                    // job manager are created.
                    s_logger.LogComment(2, "start as lite edition.");
                    CDtSystemCondition.Instance.IsPrintOnly = true;
                    m_logViewModel.IsPrintOnly = true;
                }
                // 2017.09.25 Lite Edition injury modify end.

                // Create MainIcon of Task Tray.
                m_mainIcon = new CDtMainIcon(this);
                // Main-icon menu events are routed to the exit, settings and log handlers below.
                // The fax-receipt log item also hides the fax-receive icon on the main icon.
                m_mainIcon.ExitEvent += mainIconMenuExitEventHandler;
                m_mainIcon.ShowPropertyEvent += showPropertyEventHandler;
                m_mainIcon.ShowLogEvent += logOpenEventHandler;
                m_mainIcon.ShowFaxReceiptLogEvent += faxReceiptLogOpenEventHandler;

                // Create JobStatusIcon of Task Tray.
                m_jobIconManager = new CDtJobIconManager();
                // Clicking a job icon opens the log on the print or fax-send tab and hides the job
                // completion icon first.
                m_jobIconManager.PrintLogOpenEvent += printLogOpenEventHandler;
                m_jobIconManager.FaxSendLogOpenEvent += faxSendLogOpenEventHandler;

                // Per-printer job state and device status, keyed by printer name with the default
                // case-sensitive comparer. handleJobStateChanged adds, updates and removes
                // entries, and mergeJobAndDeviceState reads them to build the single tray status.
                // The main-icon printer match elsewhere ignores case.
                m_currentJobStateList = new Dictionary<string, DtJobState>();
                m_currentdeviceStatusList = new Dictionary<string, DtDeviceStatus>();

                // setting info
                setSettingInfo();

                // 通知音最大ファイルサイズ、再生時間を設定する。
                CDtMonitorToolSettingHandler handler = CDtMonitorToolSettingHandler.Instance;
                // The notify-sound limits are handed to GadgetManager through a static call before
                // any GadgetManager instance is created below.
                GadgetManager.SetSystemSetting(handler.Setting.MaxFileSizeOfNotifySound, handler.Setting.PlayTimeOfNotifySound);

                // Create Gadget.
                m_gadgetManager = new GadgetManager();
                // Initialize runs before the open-log and setup events are attached, so anything
                // raised during Initialize does not reach these two handlers.
                m_gadgetManager.Initialize();
                m_gadgetManager.OpenLogEvent += gadgetOpenLogEventHandler;
                // Gadget setup changes reach the job manager through
                // updateMonitorSetupInfodEventHandler. That handler checks m_jobManager for null,
                // because the job manager is created only after this subscription and can later be
                // cleared.
                m_gadgetManager.UpdateMonitorSetupInfoEvent += updateMonitorSetupInfodEventHandler;

                // Create JobManager.
                m_jobManager = new CDtJobManager(m_gadgetManager);
                // Each job-event delegate is kept in a field. The three shutdown paths then remove
                // exactly the delegate that was added and null the field, and the null check there
                // keeps a second path from removing it again.
                m_jobStateChangedEventHandler = jobStateChangedEventHandler;
                m_jobManager.JobStateChangedEvent += m_jobStateChangedEventHandler;
                
                m_jobCompletedEventHandler = jobCompletedEventHandler;
                m_jobManager.JobCompletedEvent += m_jobCompletedEventHandler;
                
                m_faxRecieveEventHandler = faxRecieveEventHandler;
                m_jobManager.FaxRecieveEvent += m_faxRecieveEventHandler;

                m_traceErrorEventHandler = traceErrorEventHandler;
                m_jobManager.TraceErrorNotificationEvent += m_traceErrorEventHandler;

                // Initialize is called only after all four job events are attached, so events
                // raised from this point on reach the handlers in this class.
                m_jobManager.Initialize(false);

                // start monitoring
                m_mainIcon.StartDeviceMonitor();


                // Print log
                s_logger.LogCommand("MainIcon_Show.");
                s_logger.LogPerformanceEnd("Main Icon is shown.");

                // Check command line option.
                if (i_args != null && i_args.Length > 0)
                {
                    // Every argument is checked. A repeated switch calls ShowPrinterList once per
                    // occurrence. A null or empty array skips the loop entirely.
                    for (int i = 0; i < i_args.Length; i++)
                    {
                        if (i_args[i].Equals(COMMAND_STARTUP_OPTION_PRINTERLIST, StringComparison.OrdinalIgnoreCase))
                        {
                            s_logger.LogCommand("Show_Printer_List_From_StartMenu.");
                            m_gadgetManager.ShowPrinterList();
                        }
                    }
                }

                // The displayed gadgets are shown after the optional printer-list request has been
                // handled.
                m_gadgetManager.ShowDisplayedGadgets();

                // m_firstTime must be true before the first tick, so that the tick handler
                // switches the timer from the time-to-midnight interval to a daily one.
                m_firstTime = true;

                // The log timer is created last, after the log view model exists and its keep
                // periods have been set by setSettingInfo.
                setUpdateLogTimer();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get the GadgetList.
        /// </summary>
        /// <returns>The GadgetList.</returns>
        public Collection<GadgetObject> GetGadgetList()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Returns the manager's GadgetList property as it is, without making a copy here.
                // Returns null when no gadget manager exists.
                if (m_gadgetManager != null)
                {
                    return m_gadgetManager.GadgetList;
                }

                return null;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// showing the printer list.
        /// </summary>
        public void ShowGadgetPrinterList()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The null check lets the main icon request the printer list even if gadgets were
                // never created.
                if (m_gadgetManager != null)
                {
                    m_gadgetManager.ShowPrinterList();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Activating the gadget.
        /// </summary>
        public void ActivateGadget()
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // ActivateGadget
            m_gadgetManager.ActivateGadgets();
            
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Checks the number of installed printers.
        /// If the number of installed printers is more than 32,
        /// printer monitor does not work correctly.
        /// So Show messageBox if it is more than 32
        /// at the beginning of TPM startup.
        /// </summary>
        private static void checkNumberOfPrinter()
        {
            // Declared outside the try so that the finally can log the count. It stays 0 if the
            // count lookup throws.
            int numberOfPrinter = 0;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                numberOfPrinter = CDtTaskTrayUtility.GetNumberOfInstalledPrinters();
                // Only a count strictly above 32 warns: 32 printers pass silently and 33 show the
                // message box. Startup continues in both cases.
                if (numberOfPrinter > 32)
                {
                    CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0034", "TPM000003");
                }

                s_logger.LogComment(2, "numberOfPrinter=[{0}]", numberOfPrinter.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                // Any failure while counting printers or showing the message is logged and
                // swallowed, so the constructor goes on with the remaining setup.
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , "numberOfPrinter=[{0}]" , numberOfPrinter.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Setting info.
        /// </summary>
        private void setSettingInfo()
        {
            // Both steps call into m_mainIcon and m_logViewModel, so this must run after those are
            // created, as the constructor does. Application settings are applied before user
            // settings.
            setAppSetting();
            setUserSetting();
        }

        /// <summary>
        /// Set a application setting.
        /// </summary>
        private void setAppSetting()
        {
            CDtMonitorToolSettingHandler settingHandler = null;
            CDtMonitorToolSetting settingInfo = null;

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                settingHandler = CDtMonitorToolSettingHandler.Instance;
                settingInfo = settingHandler.Setting;

                // When the shared setting failed to load, the keep periods are reset with zeros
                // and a true flag, and the device monitor interval is left unchanged. There is no
                // catch here, so an exception from the setting handler propagates to the
                // constructor.
                if (settingInfo.IsSuccess)
                {
                    // The three periods are passed in the order print, fax send, fax receive. The
                    // final false separates this call from the fallback below, which passes true.
                    m_logViewModel.SetLogKeepPeriod(
                        settingInfo.PrintLogPeriod,
                        settingInfo.FaxSendLogPeriod,
                        settingInfo.FaxReceiveLogPeriod,
                        false);
                    m_mainIcon.SetDeviceMonitorInterval(settingInfo.DeviceMonitorIntarval);
                }
                else
                {
                    m_logViewModel.SetLogKeepPeriod(0, 0, 0, true);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set a user setting.
        /// </summary>
        private void setUserSetting()
        {
            CDtSettingInfoHandler handler = null;
            CDtTaskTraySettingInfo settingInfo = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Load the setting information.
                handler = new CDtSettingInfoHandler();
                // The read settings go to the main icon and to the log window's fax-destination
                // flag. The same two targets are set from a fresh default object if anything here
                // throws.
                settingInfo = handler.ReadSettingInfo();
                m_mainIcon.SetMonitorSetting(settingInfo);
                CDtLogWindow.GetInstance().IsDisplayFaxDestination = settingInfo.IsDisplayFaxAddress;

                // 旧バージョンから設定情報を引き継いで下さい。
                if (settingInfo.PrinterMonitorInfo != null)
                {
                    CDtSystemSetting.GetInstance().PrinterMonitorInfo = settingInfo.PrinterMonitorInfo;
                    handler.SaveSettingInfo(settingInfo, false);
                }
            }
            catch (SecurityException ex)
            {
                // All three catches do the same thing. Any exception, including one from the save,
                // falls back to defaults. A setting already applied to the main icon before the
                // failure is then overwritten by the defaults.
                s_logger.LogErrorException(ex);
                setDefaultUserSetting();
            }
            catch (IOException ex)
            {
                s_logger.LogErrorException(ex);
                setDefaultUserSetting();
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                setDefaultUserSetting();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set a default uesr setting.
        /// </summary>
        private void setDefaultUserSetting()
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // A newly constructed CDtTaskTraySettingInfo supplies the defaults. Nothing is written
            // back to storage on this path.
            CDtTaskTraySettingInfo settingInfo = new CDtTaskTraySettingInfo();
            m_mainIcon.SetMonitorSetting(settingInfo);
            CDtLogWindow.GetInstance().IsDisplayFaxDestination = settingInfo.IsDisplayFaxAddress;

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Setting Log update timer.
        /// </summary>
        private void setUpdateLogTimer()
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_updateLogTimer = new DispatcherTimer();

                DateTime now;
                now = DateTime.Now;

                // The first interval is the time left until the next local midnight. For example,
                // at 22:30:00 the first tick comes after 1:30:00.
                DateTime tomorrow;
                tomorrow = DateTime.Today;
                tomorrow = tomorrow.AddDays(1);

                TimeSpan firstInterval;
                firstInterval = tomorrow - now;

                // The tick handler is attached even when the timer is not started below.
                m_updateLogTimer.Tick += updateLogTimerTickEventHandler;

                // Tomorrow at midnight is normally later than Now. If the difference is not
                // positive, the timer is never started and no daily log refresh runs.
                if (firstInterval > TimeSpan.Zero)
                {
                    m_updateLogTimer.Interval = firstInterval;
                    m_updateLogTimer.Start();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// timer tick event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void updateLogTimerTickEventHandler(object sender, EventArgs e)
        {

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                // 初回動作時はタイマの間隔を24時間に設定
                if (m_firstTime)
                {
                    TimeSpan dailyInterval = TimeSpan.FromDays(1);

                    m_updateLogTimer.Stop();
                    m_updateLogTimer.Interval = dailyInterval;
                    m_updateLogTimer.Start();
                    m_firstTime = false;
                }

                // The log refresh runs on every tick, including the first one.
                if (m_logViewModel != null)
                    m_logViewModel.UpdateLogs();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Only ArgumentOutOfRangeException is caught here. Other exceptions from
                // UpdateLogs leave this handler.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Setting changed event.
        /// </summary>
        /// <param name="sender">sender instance</param>
        /// <param name="e">event args</param>
        private void settingChangedEventHandler(object sender, EventArgs e)
        {

            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                
                // Only a CDtSettingWindow sender is handled, and its CurrentSetting is pushed to
                // the main icon. Any exception is logged and not rethrown to the setting window.
                CDtSettingWindow settingWindow = sender as CDtSettingWindow;
                if (settingWindow != null)
                {
                    CDtTaskTraySettingInfo info = settingWindow.CurrentSetting;
                    m_mainIcon.UpdateMonitorSetting(info);
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Setting window closed event.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">event args</param>
        private void settingWindowClosedEventHandler(object sender, EventArgs e)
        {
            // Clearing the field makes showPropertyEventHandler build a new window next time
            // instead of activating a closed one. The handlers on the old window are not detached
            // here.
            if (m_settingWindow != null)
                m_settingWindow = null;
        }

        /// <summary>
        /// Event handler which receives a event when a job status of the printer is changed.
        /// </summary>
        /// <param name="sender">The object which called this event.</param>
        /// <param name="e">An instance of class extends EventArgs to pass information by 
        /// a job status is changed.</param>
        private void jobStateChangedEventHandler(object sender, CDtJobStatusEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Ignored when the args are null or the sender is not a CDtPrinterInfo. The
                // printer arrives as the sender, not inside the args.
                if (e != null)
                {
                    CDtPrinterInfo printerInfo = sender as CDtPrinterInfo;

                    if (printerInfo != null)
                    {
                        handleJobStateChanged(printerInfo, e);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler whitch receives a event when a job is completed.
        /// </summary>
        /// <param name="sender">The object which called this event.</param>
        /// <param name="e">An instance of class extends EventArgs to pass information by 
        /// a job status is changed.</param>
        private void jobCompletedEventHandler(object sender, CDtJobStatusEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (e != null)
                {
                    // Each job in the event is handled in turn. A null entry is logged and
                    // skipped, and the loop continues with the next job.
                    var jobInfos = e.Jobs;
                    foreach (var jobInfo in jobInfos)
                    {
                        if (jobInfo != null)
                        {
                            handleJobCompleted(jobInfo);
                        }
                        else
                        {
                            s_logger.LogError("i_jobInfo == null."); 
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler whitch receives a event when a Fax has been recieved.
        /// </summary>
        /// <param name="sender">The object which called this event.</param>
        /// <param name="e">An instance of class extends EventArgs to pass information by fax is recieved.</param>
        private void faxRecieveEventHandler(object sender, CDtFaxResultEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The args are passed straight on. All gating by gadget options, screen saver and
                // session lock happens in handlefaxReceived.
                handlefaxReceived(e);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler which receives a event when an print control notifies utility.
        /// </summary>
        /// <param name="sender">The object which called this event.</param>
        /// <param name="e">An instance of class extends EventArgs.</param>
        private void traceErrorEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only sets the log window's trace-error flag. No tray icon, pop-up or log row is
                // produced for this event.
                CDtLogWindow.GetInstance().SetOnNotifyTraceError(true);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Event handler which receives a event when the job monitoring status list is cleared.
        /// </summary>
        /// <param name="sender">The object which called this event.</param>
        /// <param name="e">An instance of class extends EventArgs.</param>
        private void statusListClearedEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The status icon is hidden without clearing the per-printer dictionaries. The
                // next state change rebuilds the icon from their current contents.
                m_jobIconManager.HideStatusIcon();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Processes job status change notify.
        /// </summary>
        /// <param name="i_printerInfo">Printer Info.</param>
        /// <param name="i_args">argumennts.</param>
        private void handleJobStateChanged(CDtPrinterInfo i_printerInfo, CDtJobStatusEventArgs i_args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_printerInfo != null && i_args != null)
                {
                    // The Jobs collection is used only if it really is a List of CDtJobInfoBase.
                    // Otherwise jobList is null, and both helpers treat the printer as having no
                    // jobs and drop its dictionary entries.
                    List<CDtJobInfoBase> jobList = i_args.Jobs as List<CDtJobInfoBase>;
                    // setJobState must run before mergeJobAndDeviceState, because it writes the
                    // job dictionary that the merge reads.
                    DtJobState jobState = setJobState(jobList, i_printerInfo);

                    s_logger.LogComment(2, "i_printerInfo.PrinterName=[{0}], m_mainIcon.PrinterName=[{1}]", i_printerInfo.PrinterName, m_mainIcon.PrinterName);
                    // The main icon shows only the state of its own printer, matched by name
                    // ignoring case. Other printers affect only the gadgets and the merged status
                    // icon.
                    if (i_printerInfo.PrinterName.Equals(m_mainIcon.PrinterName, StringComparison.OrdinalIgnoreCase))
                    {
                        m_mainIcon.SetJobStatus(jobState);
                    }
                    // Device status is stored under the same emptiness test as the job state, so
                    // both dictionaries hold the same printer keys when the merge runs.
                    setDeviceStatus(jobList, i_printerInfo);

                    // Gadgets receive this printer's own unmerged job state and its device status.
                    setJobStateToGadget(i_args.EventType, jobState, i_printerInfo);

                    // The merge overwrites m_jobStatus and m_deviceStatus. ShowStatusIcon reads
                    // them here, and ShowJobCompletionIcon later reads m_jobStatus.
                    mergeJobAndDeviceState();
                    m_jobIconManager.ShowStatusIcon(m_jobStatus, m_deviceStatus);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set a job State.
        /// </summary>
        /// <param name="i_jobList">job list.</param>
        /// <param name="i_printerInfo">printer info.</param>
        /// <returns>job status.</returns>
        private DtJobState setJobState(List<CDtJobInfoBase> i_jobList, CDtPrinterInfo i_printerInfo)
        {
            string currentMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            // Builds one state per printer from all its jobs, by priority Executing, then
            // Completed, then Pause, then None. Any other job state leaves the result as
            // it is. For example, jobs in the order Pause, Completed, Pause give Completed,
            // and Completed, Executing give Executing. If no job matches any of the three, the
            // result is None.
            DtJobState jobState = DtJobState.None;
            if (i_jobList != null && i_jobList.Count > 0)
            {
                foreach (CDtJobInfoBase info in i_jobList)
                {
                    s_logger.LogComment(2,
                        "{0}::: ::: jobInfo=[{1}]",
                        currentMethodName,
                        info.ToFullString());

                    if (info.JobState == DtJobState.Executing)
                    {
                        jobState = DtJobState.Executing;
                    }
                    else if (info.JobState == DtJobState.Completed)
                    {
                        if (jobState != DtJobState.Executing)
                        {
                            jobState = DtJobState.Completed;
                        }
                    }
                    else if (info.JobState == DtJobState.Pause)
                    {
                        if (jobState != DtJobState.Executing && jobState != DtJobState.Completed)
                        {
                            jobState = DtJobState.Pause;
                        }
                    }
                }

                // The entry is added or overwritten whenever the printer has at least one job,
                // even if the folded result is None. So a printer whose jobs are all in other
                // states still takes part in the merge, with None.
                if (m_currentJobStateList.ContainsKey(i_printerInfo.PrinterName))
                {
                    m_currentJobStateList[i_printerInfo.PrinterName] = jobState;
                }
                else
                {
                    m_currentJobStateList.Add(i_printerInfo.PrinterName, jobState);
                }
            }
            else
            {
                // An empty or missing job list removes the printer's entry, so it no longer counts
                // toward the merged tray state. The None value returned here is still passed
                // on to the main icon and the gadgets.
                if (m_currentJobStateList.ContainsKey(i_printerInfo.PrinterName))
                {
                    m_currentJobStateList.Remove(i_printerInfo.PrinterName);
                }
            }

            CDtMonitorConstants.Logger.LogComment(2, "jobState=[{0}]", jobState.ToString());
            return jobState;
        }

        /// <summary>
        /// Set device State.
        /// </summary>
        /// <param name="i_jobList">A list of printer jobs.</param>
        /// <param name="i_printerInfo">printer info.</param>
        private void setDeviceStatus(List<CDtJobInfoBase> i_jobList, CDtPrinterInfo i_printerInfo)
        {
            // This uses the same test as setJobState, so the two dictionaries gain and lose a
            // printer together.
            if (i_jobList != null && i_jobList.Count > 0)
            {
                if (m_currentdeviceStatusList.ContainsKey(i_printerInfo.PrinterName))
                    m_currentdeviceStatusList[i_printerInfo.PrinterName] = i_printerInfo.DeviceStatus;
                else
                    m_currentdeviceStatusList.Add(i_printerInfo.PrinterName, i_printerInfo.DeviceStatus);

                // A printer in Error gets a remote-UI menu entry built from its name and IP
                // address. Any other status, or an empty job list, clears that printer's entry.
                if (i_printerInfo.DeviceStatus == DtDeviceStatus.Error)
                    m_jobIconManager.AddPrinterMenuForRemoteUI(i_printerInfo.PrinterName, i_printerInfo.IPAddress);
                else
                    m_jobIconManager.ClearPrinterMenuForRemotrUI(i_printerInfo.PrinterName);
            }
            else
            {
                if (m_currentdeviceStatusList.ContainsKey(i_printerInfo.PrinterName))
                    m_currentdeviceStatusList.Remove(i_printerInfo.PrinterName);

                m_jobIconManager.ClearPrinterMenuForRemotrUI(i_printerInfo.PrinterName);
            }
        }

        /// <summary>
        /// Set Job status to Gadget.
        /// </summary>
        /// <param name="i_type">monitering type.</param>
        /// <param name="i_jobState">job status.</param>
        /// <param name="i_printerInfo">Printer Info.</param>
        private void setJobStateToGadget(DtMonitorType i_type, DtJobState i_jobState, CDtPrinterInfo i_printerInfo)
        {
            bool isMonitorFax = false;
            // Only the FaxSend monitor type selects fax gadgets. Every other type is treated as
            // print.
            if (i_type == DtMonitorType.FaxSend)
            {
                isMonitorFax = true;
            }

            // Change color of the gadget depending on the job status.
            Collection<GadgetObject> gadgetList 
                    = m_gadgetManager.GetGadget(i_printerInfo.PrinterName, isMonitorFax, false);

            if (gadgetList != null)
            {
                foreach (GadgetObject gadget in gadgetList)
                {
                    if (gadget != null)
                    {
                        // The last argument is true for print and false for fax send. The device
                        // status passed is the printer's own, not the merged value.
                        gadget.SetJobStatus(
                            i_jobState, 
                            i_printerInfo.PrinterName, 
                            i_printerInfo.DeviceStatus, 
                            !isMonitorFax);

                        // Every matching gadget has its state set, but only gadgets that are
                        // displayed redraw it now.
                        if (gadget.IsDisplay)
                        {
                            gadget.ShowJobStatus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merge Job status and Device status.
        /// </summary>
        private void mergeJobAndDeviceState()
        {
            // The merge starts from None and Offline. If no printer qualifies, the status
            // icon gets these two values.
            DtJobState mergedJobState = DtJobState.None;
            DtDeviceStatus mergedDevicState = DtDeviceStatus.Offline;

            if (m_currentJobStateList != null && m_currentJobStateList.Count > 0)
            {
                // Only printers present in the job dictionary are visited. A device status without
                // a matching job entry never affects the result, and a missing device entry counts
                // as Offline.
                foreach (string key in m_currentJobStateList.Keys)
                {
                    bool isNotifyTrayIcon = false;

                    DtJobState jobState = 
                        m_currentJobStateList.ContainsKey(key) ? m_currentJobStateList[key] : DtJobState.None;

                    DtDeviceStatus deviceStatus = 
                        m_currentdeviceStatusList.ContainsKey(key) 
                            ? m_currentdeviceStatusList[key] : DtDeviceStatus.Offline;

                    // A gadget for print.
                    Collection<GadgetObject> printGadgetList
                        = m_gadgetManager.GetGadget(key, false, false);

                    // A printer counts if any of its print gadgets monitors print with tray-icon
                    // notice on, or any of its fax-send gadgets monitors fax send with tray-icon
                    // notice on. For example, a printer with an Executing job but no such gadget
                    // leaves the result at None and Offline.
                    if ( printGadgetList != null && printGadgetList.Count > 0 )
                    {
                        if ( printGadgetList.Any( x => x.IsMonitorPrint && x.IsNotifyTaskTrayIconPrint) )
                        {
                            isNotifyTrayIcon = true;
                        }
                    }

                    // A gadget for fax send.
                    Collection<GadgetObject> faxSendGadgetList
                        = m_gadgetManager.GetGadget(key, true, false);

                    if ( faxSendGadgetList != null && faxSendGadgetList.Count > 0 )
                    {
                        if ( faxSendGadgetList.Any( x => x.IsMonitorFaxSend && x.IsNotifyTaskTrayIconFaxSend) )
                        {
                            isNotifyTrayIcon = true;
                        }
                    }

                    if (isNotifyTrayIcon)
                    {
                        // Each qualifying printer's two values are folded into the running values
                        // with the two CDtPrinterUtility comparisons, starting from None and
                        // Offline.
                        mergedJobState =
                            CDtPrinterUtility.CompareJobStatus(mergedJobState, jobState);
                        mergedDevicState =
                            CDtPrinterUtility.CompareDeviceStatus(mergedDevicState, deviceStatus);
                    }
                }
            }

            // Both fields are overwritten on every call, even when no printer qualified.
            m_jobStatus = mergedJobState;
            m_deviceStatus = mergedDevicState;

            s_logger.LogComment(2, "merge status m_jobStatus=[{0}], m_deviceStatus=[{1}]", m_jobStatus, m_deviceStatus);
        }

        /// <summary>
        /// Processes job completion notify.
        /// </summary>
        /// <param name="i_jobInfo">printer job information.</param>
        private void handleJobCompleted(CDtJobInfoBase i_jobInfo)
        {
            string currentMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            try
            {
                s_logger.LogLocalFunctionStart(currentMethodName);

                s_logger.LogComment(2, 
                    "{0}::: ::: jobInfo=[{1}]",
                    currentMethodName,
                    i_jobInfo.ToFullString());

                bool isNotifyTrayIcon = false;
                bool isNotifyTrayMessage = false;

                // NormalEnd, TransferEnd and NoResult count as normal completion. A gadget
                // whose ExcludeNormalCompletion option is set for that job type gets no tray icon
                // or pop-up for these outcomes; ErrorEnd, CancelEnd and Unkown still reach it.
                bool isNormalCompletion = false;
                if (i_jobInfo.JobCompleteState == DtJobCompleteState.NormalEnd
                    || i_jobInfo.JobCompleteState == DtJobCompleteState.TransferEnd
                    || i_jobInfo.JobCompleteState == DtJobCompleteState.NoResult)
                {
                    // Normal completion
                    isNormalCompletion = true;
                }

                Collection<GadgetObject> gadgetList = null; 

                // Be informed of the print complete.
                if (i_jobInfo.JobType == DtJobType.Print)
                {
                    // One gadget that meets all three conditions is enough for each flag. The icon
                    // and message flags are decided separately. For example, gadget A with only
                    // tray icon on and gadget B with only message on set both flags.
                    gadgetList = m_gadgetManager.GetGadget(i_jobInfo.PrinterName, false, false);
                    if (gadgetList.Count > 0)
                    {
                        if (gadgetList.Any(x => x.IsMonitorPrint 
                                && x.IsNotifyTaskTrayIconPrint 
                                && !(x.ExcludeNormalCompletionPrint && isNormalCompletion)))
                        {
                            isNotifyTrayIcon = true;
                        }

                        if (gadgetList.Any(x => x.IsMonitorPrint 
                                && x.IsNotifyTaskTrayMessagePrint 
                                && !(x.ExcludeNormalCompletionPrint && isNormalCompletion)))
                        {
                            isNotifyTrayMessage = true;
                        }
                    }
                }
                // Be informed of the send facsimile complete.
                else if (i_jobInfo.JobType == DtJobType.Fax)
                {
                    // Fax jobs use the fax-send gadgets and the fax-send set of options. A job of
                    // any other type leaves both flags false.
                    gadgetList = m_gadgetManager.GetGadget(i_jobInfo.PrinterName, true, false);
                    if (gadgetList.Count > 0)
                    {
                        if (gadgetList.Any(x => x.IsMonitorFaxSend
                                && x.IsNotifyTaskTrayIconFaxSend
                                && !(x.ExcludeNormalCompletionFaxSend && isNormalCompletion)))
                        {
                            isNotifyTrayIcon = true;
                        }

                        if (gadgetList.Any(x => x.IsMonitorFaxSend
                                && x.IsNotifyTaskTrayMessageFaxSend
                                && !(x.ExcludeNormalCompletionFaxSend && isNormalCompletion)))
                        {
                            isNotifyTrayMessage = true;
                        }
                    }
                }

                // notifyAndAddLog writes the log row whatever the two flags are.
                notifyAndAddLog(isNotifyTrayIcon, isNotifyTrayMessage, i_jobInfo, gadgetList);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(currentMethodName);
            }
        }

        /// <summary>
        /// Notify and add to log.
        /// </summary>
        /// <param name="i_onTaskTray">On TaskTray.</param>
        /// <param name="i_onMessage">On MessageBox.</param>
        /// <param name="i_jobInfo">Job infomation.</param>
        /// <param name="i_gadgetList">Gadget list.</param>
        private void notifyAndAddLog(
            bool i_onTaskTray, 
            bool i_onMessage, 
            CDtJobInfoBase i_jobInfo,
            Collection<GadgetObject> i_gadgetList)
        {
            if (i_onTaskTray)
            {
                // The completion icon is shown even while the screen saver runs. It receives the
                // merged job status from the last state change, not this job's result.
                m_jobIconManager.ShowJobCompletionIcon(i_jobInfo, m_jobStatus);
            }

            // 判定処理ここから
            // ScreenSaverがOFF かつ セッション=ユーザー
            // ScreensaverOFF and SessionUser
            if (!CDtTaskTrayUtility.IsScreenSaverRunning())
            {
                // When gadget isn't set
                // Not write in gadget 
                foreach (GadgetObject gadget in i_gadgetList)
                {
                    // Displayed gadgets get the completion notice regardless of the two flags, but
                    // only while the screen saver is off. Hidden gadgets get nothing.
                    if ( gadget != null && gadget.IsDisplay)
                    {
                        gadget.NotifyJobCompletion(i_jobInfo);
                    }
                }

                // Display the completion in balloon message.
                if (i_onMessage)
                {
                    // The pop-up needs both the message flag and the screen saver being off.
                    m_notificationWindowManager.ShowJobNotificationWindow(i_jobInfo);
                }
            }
            else
            {
                s_logger.LogComment(2, "screen saver is running.");
            }
            // 判定処理ここまで

            // Add a print log.
            if (i_jobInfo.JobType == DtJobType.Print)
            {
                // Logging happens after and apart from the notification checks, so a job is logged
                // even when nothing was shown.
                addPrintLog(i_jobInfo);
            }
            // Add a send facsimile log.
            else if (i_jobInfo.JobType == DtJobType.Fax)
            {
                // A fax job that is not a CDtFaxSendJobInfo arrives here as null, and
                // addFaxSendLog then writes no row.
                CDtFaxSendJobInfo fankSendJobInfo = i_jobInfo as CDtFaxSendJobInfo;
                addFaxSendLog(fankSendJobInfo);
            }
        }

        /// <summary>
        /// Processes fax recieved nofity. 
        /// </summary>
        /// <param name="i_faxRecieveArgs">Recieve Result.</param>
        private void handlefaxReceived(CDtFaxResultEventArgs i_faxRecieveArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Fax-receive notices look up the fax gadgets for the receiving device name.
                Collection<GadgetObject> gadgetList = m_gadgetManager.GetGadget(i_faxRecieveArgs.FaxName, true, false);

                bool isNotifyTrayIcon = false;
                bool isNotifyTrayMessage = false;

                if (gadgetList != null && gadgetList.Count > 0)
                {
                    // As for jobs, one qualifying gadget sets each flag. The fax-receive icon
                    // appears whether or not the screen saver runs or the session is locked.
                    if (gadgetList.Any(x => x.IsMonitorFaxRecieve  && x.IsNotifyTaskTrayIconFaxRecieve))
                    {
                        isNotifyTrayIcon = true;
                    }

                    if (gadgetList.Any(x => x.IsMonitorFaxRecieve  && x.IsNotifyTaskTrayMessageFaxRecieve))
                    {
                        isNotifyTrayMessage = true;
                    }
                }
                
                if (isNotifyTrayIcon)
                {
                    m_mainIcon.ShowFaxReceiveIcon();
                }

                // The screen-saver and lock states are read once and logged together. Only the
                // screen saver gates the notices below. The lock flag is passed on to the gadgets.
                bool isScreenSaverRunning = CDtTaskTrayUtility.IsScreenSaverRunning();
                s_logger.LogComment(65535,
                    "ScreenSaverRunning={0}, SessionLock={1}",
                    isScreenSaverRunning, m_isSessionLock);

                CDtFaxNotificationEventArgs faxArgs = new CDtFaxNotificationEventArgs();
                faxArgs.FaxName = i_faxRecieveArgs.FaxName;
                // A complete reception is stamped with CompletionTime, and an imperfect one with
                // RecieveTime. The chosen time is used for the gadgets, the pop-up and the log.
                if (!i_faxRecieveArgs.IsImperfect)
                {
                    faxArgs.CompletionTime = i_faxRecieveArgs.CompletionTime();
                }
                else
                {
                    faxArgs.CompletionTime = i_faxRecieveArgs.RecieveTime();
                }

                // 判定処理ここから
                // ScreenSaverがOFF かつ セッション=ユーザー
                // ScreensaverOFF and SessionUser
                if (!isScreenSaverRunning)
                {
                    // isNotifyGadgetInform becomes false once a displayed gadget has sound notice
                    // on, and that suppresses the extra sound played below. playSoundGadface
                    // collects one hidden gadget whose sound may be played.
                    bool isNotifyGadgetInform = true;
                    GadgetObject playSoundGadface = null;

                    // When gadget isn't set
                    // Not write in gadget 
                    foreach (GadgetObject gadget in gadgetList)
                    {
                        // Displayed gadgets are notified directly. Hidden gadgets with sound
                        // notice compete to be the one whose sound is played.
                        if (gadget.IsDisplay)
                        {
                            gadget.NotifyFaxRecieved(faxArgs, m_isSessionLock);
                            if (gadget.IsNotifyBySound)
                            {
                                isNotifyGadgetInform = false;
                            }
                        }
                        else
                        {
                            if (gadget.IsNotifyBySound)
                            {
                                // The first hidden sound gadget wins unless a later one uses a
                                // custom sound while the current pick uses the default. For
                                // example, A default, B custom, C custom gives B, and A custom, B
                                // default gives A.
                                if (playSoundGadface == null)
                                {
                                    playSoundGadface = gadget;
                                }
                                else
                                {
                                    // 優先度を計算する。
                                    if (playSoundGadface.IsUseDefaultSound && !gadget.IsUseDefaultSound)
                                    {
                                        playSoundGadface = gadget;
                                    }
                                }
                            }
                        }
                    }

                    // Be informed of the completion in balloon message.
                    if (isNotifyTrayMessage)
                    {
                        // The sound is tied to the pop-up: without the tray-message flag, no sound
                        // plays even if a hidden gadget asks for one.
                        m_notificationWindowManager.ShowFaxReceieveNotificationWindow(faxArgs);
                        if (isNotifyGadgetInform && playSoundGadface != null)
                        {
                            // Skipped when no hidden gadget wants sound, or when a displayed
                            // gadget already has sound notice on.
                            playNotifySound(playSoundGadface);        
                        }
                    }
                }
                // 判定処理ここまで

                addFaxReceiveLog(faxArgs);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Notify sound.
        /// </summary>
        /// <param name="i_gadget">I gadet.</param>
        private static void playNotifySound(GadgetObject i_gadget)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_gadget=[{0}]", i_gadget);
          
            // The default sound is played straight away. A custom file is first checked for
            // existence before the player is used.
            if ( i_gadget.IsUseDefaultSound)
            {
                // デフォルトの音を鳴らす
                CDtSoundPlayer.PlayDefault();
            }
            else
            {
                // 設定した音を鳴らす
                if (!File.Exists(i_gadget.SoundFilePath))
                {
                    // A missing file shows a message and switches this gadget to the default
                    // sound. No sound plays this time, and later notices for the gadget use the
                    // default until its option is changed again.
                    s_logger.LogComment(65535, "[{0}] is not found.", i_gadget.SoundFilePath);
                    CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0019", "TPM100001");
                    i_gadget.IsUseDefaultSound = true;
                    return;
                }

                try
                {
                    // The player comes from the Instance property, but the using block disposes it
                    // after each Play call.
                    using (CDtSoundPlayer soundPlayer = CDtSoundPlayer.Instance)
                    {
                        soundPlayer.FilePath = i_gadget.SoundFilePath;
                        // The play-time setting is multiplied by 1000 before assignment. For
                        // example, a setting of 5 gives 5000.
                        soundPlayer.PlayTime = CDtMonitorToolSettingHandler.Instance.Setting.PlayTimeOfNotifySound * 1000;
                        soundPlayer.Play("Selnevel.elroVo.TaskTray.PrinterMonitor");
                    }
                }
                catch (FileNotFoundException ex)
                {
                    // Each of the three caught failures shows its own message and switches the
                    // gadget to the default sound for later notices. Other exception types
                    // propagate to the caller.
                    s_logger.LogErrorException(ex);
                    CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0021", "TPM100002");
                    i_gadget.IsUseDefaultSound = true;
                }
                catch (InvalidOperationException ex)
                {
                    s_logger.LogErrorException(ex);
                    CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0020", "TPM100003");
                    i_gadget.IsUseDefaultSound = true;
                } 
                catch (TimeoutException ex)
                {
                    s_logger.LogErrorException(ex);
                    CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0020", "TPM100004");
                    i_gadget.IsUseDefaultSound = true;
                }
            }
            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Add a Print completion log to the log list.
        /// </summary>
        /// <param name="i_jobInfo">Print job information.</param>
        private void addPrintLog(CDtJobInfoBase i_jobInfo)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_jobInfo != null)
                {
                    CDtLogObjectPrint log = new CDtLogObjectPrint();
                    
                    // This mapping repeats getLogType(DtJobCompleteState) and has to be kept the
                    // same as it. TransferEnd and NoResult both log as NoResult.
                    if (i_jobInfo.JobCompleteState == DtJobCompleteState.ErrorEnd)
                    {
                        log.Status = LogStatusType.NG;
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.Unkown)
                    {
                        log.Status = LogStatusType.Unknown;
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.CancelEnd)
                    {
                        log.Status = LogStatusType.Cancel;
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.NormalEnd)
                    {
                        log.Status = LogStatusType.OK;
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.TransferEnd
                     || i_jobInfo.JobCompleteState == DtJobCompleteState.NoResult)
                    {
                        log.Status = LogStatusType.NoResult;
                    }
                    else
                    {
                        log.Status = LogStatusType.Unknown;
                    }

                    // Printer, document name and completion time come straight from the job. No
                    // destination lookup is done for print.
                    log.Printer = i_jobInfo.PrinterName;
                    log.DocumentName = i_jobInfo.JobName;
                    log.CompletionTime = i_jobInfo.JobCompleteTime;

                    // If the field is null, a new view model is created and kept in the field, so
                    // later calls reuse it.
                    if (m_logViewModel == null)
                        m_logViewModel = new CDtLogViewModel();

                    m_logViewModel.AddPrintLog(log);

                    s_logger.LogComment(
                        65535,
                        "AddPrintLog CDtLogObjectPrint=[{0}]",
                        log.ToString());
                }
            }
            finally
            {
                 s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Add a Fax send completion log to the log list.
        /// </summary>
        /// <param name="i_jobInfo">Fax send job information.</param>
        private void addFaxSendLog(CDtFaxSendJobInfo i_jobInfo)
        {
            // Set when loading the destination list fails for any communication entry. The finally
            // reads it to show at most one warning per call.
            bool existPrgFile = false;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_jobInfo != null)
                {
                    // The job's list is used only when it really is a List of CDtFaxCommInfo. Any
                    // other collection type falls back to the single-row path below.
                    List<CDtFaxCommInfo> commList = i_jobInfo.FaxCommStateList as List<CDtFaxCommInfo>;

                    if (commList != null && commList.Count > 0)
                    {
                        // Need sorting
                        commList.Reverse();

                        // One row is added per communication entry, in reversed list order.
                        // Reverse changes the job's own list, not a copy, because the as-cast
                        // keeps the same object.
                        foreach (CDtFaxCommInfo comm in commList)
                        {
                            CDtLogObjectFaxSend faxSend = new CDtLogObjectFaxSend();

                            // A held job logs every entry as Timer with the job's completion time,
                            // ignoring the entry's own state and timing.
                            if (i_jobInfo.IsHeld)
                            {
                                // FAX言語リソースが保留だった場合
                                faxSend.Status = LogStatusType.Timer;
                                faxSend.CompletionTime = i_jobInfo.JobCompleteTime;
                            }
                            else 
                            {
                                // Otherwise the entry's state is mapped with the fax overload of
                                // getLogType, and its time is start plus duration. For example, a
                                // start of 10:00:00 with a duration of 00:01:30 logs 10:01:30.
                                // Without CommTime, the completion time is left at the log
                                // object's default.
                                faxSend.Status = getLogType(comm.CommState);

                                if (comm.CommTime != null)
                                    faxSend.CompletionTime = comm.CommTime.StartTime.Add(comm.CommTime.Time);
                            }

                            faxSend.Printer = i_jobInfo.PrinterName;
                            faxSend.DocumentName = i_jobInfo.JobName;
                            faxSend.Dial = comm.DialData;

                            // Search address name.
                            try
                            {
                                // The destination list is fetched again for every entry. The first
                                // destination whose number matches the dialled data supplies the
                                // name, company and department, and the break stops the search
                                // there.
                                IList<CDtFaxDestinationInfo> destinationList = CDtFaxDestinationManager.GetDestinationList();
                                if (destinationList != null)
                                {
                                    foreach (CDtFaxDestinationInfo destination in destinationList)
                                    {
                                        if (destination.FaxNumber != null)
                                        {
                                            // The dialled data is the first argument. Only the
                                            // stored number is stripped of other characters before
                                            // the second comparison.
                                            if (compareDialData(comm.DialData, destination.FaxNumber))
                                            {
                                                faxSend.DestinationName = destination.DestinationName;
                                                faxSend.CompanyName = destination.CompanyName;
                                                faxSend.DepartmentName = destination.DepartmentName;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (CDtXmlLoadFailedException)
                            {
                                // A load failure leaves the destination fields empty for this row,
                                // but the row is still written.
                                s_logger.LogWarning("TempFaxDestinationList.xml is injury");
                                existPrgFile = true;
                            }

                            if (m_logViewModel == null)
                                m_logViewModel = new CDtLogViewModel();

                            m_logViewModel.AddFaxSendLog(faxSend);
                            s_logger.LogComment(
                                65535,
                                "AddFaxSendLog CDtLogObjectFaxSend=[{0}]",
                                faxSend.ToString());
                        }
                    }
                    else
                    {
                        // With no usable communication entries, one row is written from the job
                        // itself, using the job-state overload of getLogType.
                        CDtLogObjectFaxSend log = new CDtLogObjectFaxSend();

                        log.Status = getLogType(i_jobInfo.JobCompleteState);

                        log.Printer = i_jobInfo.PrinterName;
                        log.DocumentName = i_jobInfo.JobName;
                        log.CompletionTime = i_jobInfo.JobCompleteTime;

                        if (m_logViewModel == null)
                            m_logViewModel = new CDtLogViewModel();

                        m_logViewModel.AddFaxSendLog(log);

                        s_logger.LogComment(
                            65535,
                            "AddFaxSendLog CDtLogObjectFaxSend=[{0}]",
                            log.ToString());
                    }
                }
            }
            finally
            {
                // 2017.03.09 #129413 TPM：ファクス機能にてファクス宛先の編集が行えない。
                if (CDtLogWindow.GetInstance().IsDisplayFaxDestination && existPrgFile)
                {
                    // The warning appears at most once per call, and only when fax destinations
                    // are displayed in the log window.
                    CDtTaskTrayUtility.ShowMessageBox("MG_TPM_0014", "TPM600004");
                }
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Get the LogType.
        /// </summary>
        /// <param name="i_commState">State of a fax communication.</param>
        /// <returns>A value representing the type of log.</returns>
        private static LogStatusType getLogType(DtFaxCommState i_commState)
        {
            // NoResult maps to NoResult, and any value not listed here maps to Unknown.
            if (i_commState == DtFaxCommState.ErrorEnd)
            {
                return LogStatusType.NG;
            }
            else if (i_commState == DtFaxCommState.Unkown)
            {
                return LogStatusType.Unknown;
            }
            else if (i_commState == DtFaxCommState.CancelEnd)
            {
                return LogStatusType.Cancel;
            }
            else if (i_commState == DtFaxCommState.NormalEnd)
            {
                return LogStatusType.OK;
            }
            else if (i_commState == DtFaxCommState.NoResult)
            {
                return LogStatusType.NoResult;
            }
            else
            {
                return LogStatusType.Unknown;
            }
        }

        /// <summary>
        /// Get the LogType.
        /// </summary>
        /// <param name="i_jobCompleteState">State of a job completion.</param>
        /// <returns>A value representing the type of log.</returns>
        private static LogStatusType getLogType(DtJobCompleteState i_jobCompleteState)
        {
            // Used for fax-send jobs that have no communication entries. TransferEnd is folded
            // into NoResult here.
            if (i_jobCompleteState == DtJobCompleteState.ErrorEnd)
            {
                return LogStatusType.NG;
            }
            else if (i_jobCompleteState == DtJobCompleteState.Unkown)
            {
                return LogStatusType.Unknown;
            }
            else if (i_jobCompleteState == DtJobCompleteState.CancelEnd)
            {
                return LogStatusType.Cancel;
            }
            else if (i_jobCompleteState == DtJobCompleteState.NormalEnd)
            {
                return LogStatusType.OK;
            }
            else if (i_jobCompleteState == DtJobCompleteState.TransferEnd
                     || i_jobCompleteState == DtJobCompleteState.NoResult)
            {
                return LogStatusType.NoResult;
            }
            else
            {
                return LogStatusType.Unknown;
            }
        }

        /// <summary>
        /// Fax number comparison.
        /// </summary>
        /// <param name="i_dialDataTrimmed">A parameters for compare.</param>
        /// <param name="i_dialData">Comparative parameters.</param>
        /// <returns>Compare result.</returns>
        private static bool compareDialData(string i_dialDataTrimmed, string i_dialData)
        {
            // result is declared outside the try so that the finally can log it. The finally only
            // logs and does not change the returned value.
            bool result = false;
  
            try
            {
                // A null or empty value on either side never matches.
                if (!string.IsNullOrEmpty(i_dialDataTrimmed) && !string.IsNullOrEmpty(i_dialData))
                {
                    // First an exact match ignoring case is tried, then a match against the stored
                    // number with only validChars kept. For example, dialled 123456 against stored
                    // 12-34 56 fails the first test and matches after stripping.
                    if (i_dialDataTrimmed.Equals(i_dialData, StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                    }
                    else
                    {
                        string strippedDialData = trimInvalidChar(i_dialData);

                        // Stripping can leave an empty string, for example when the stored number
                        // holds only hyphens. That case counts as no match.
                        if (!string.IsNullOrEmpty(strippedDialData))
                        {
                            if (i_dialDataTrimmed.Equals(strippedDialData, StringComparison.OrdinalIgnoreCase))
                            {
                                result = true;
                            }
                        }
                    }
                }
                
                return result;
            }
            finally
            {
                s_logger.LogComment(
                        2,
                        "Compare DialData : i_dialDataTrimmed=[{0}], i_dialData=[{1}], result=[{2}]",
                        i_dialDataTrimmed,
                        i_dialData,
                        result.ToString());
            }
        }

        /// <summary>
        /// FAX number of invalid character removal.
        /// </summary>
        /// <param name="i_str">character string.</param>
        /// <returns>A character can be used as a FAX number from the input value.</returns>
        private static string trimInvalidChar(string i_str)
        {
            // Null and empty strings are returned unchanged.
            if (string.IsNullOrEmpty(i_str))
                return i_str;

            // The buffer is as long as the input, which is enough because at most every character
            // is kept. k counts the characters kept so far.
            char[] charBuffer = new char[i_str.Length];
            char[] chars = i_str.ToCharArray();

            int k = 0;
            foreach (char ch in chars)
            {
                // Contains is the LINQ extension over the char array, a linear scan of its
                // seventeen entries for each input character.
                if (validChars.Contains(ch))
                {
                    charBuffer[k] = ch;
                    k++;
                }
            }

            // Only the first k characters form the result. For example, "(1)2-3" keeps 1, 2 and 3
            // and returns "123".
            return new string(charBuffer, 0, k);
        }

        /// <summary>
        ///  Add a FAX receive log to the log list.
        /// </summary>
        /// <param name="i_faxArgs">Fax completion report.</param>
        private void addFaxReceiveLog(CDtFaxNotificationEventArgs i_faxArgs)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_faxArgs=[{0}]", ((object)i_faxArgs).ToString());

                if (i_faxArgs != null)
                {
                    CDtLogObjectFaxReceive log = new CDtLogObjectFaxReceive();

                    log.Printer = i_faxArgs.FaxName;
                    log.CompletionTime = i_faxArgs.CompletionTime;
                    // Every received fax is logged as OK, including an imperfect reception, which
                    // differs only in the time chosen by handlefaxReceived.
                    log.Status = LogStatusType.OK;

                    if (m_logViewModel == null)
                        m_logViewModel = new CDtLogViewModel();

                    m_logViewModel.AddFaxReceiveLog(log);

                    s_logger.LogComment(
                        65535,
                        "AddFaxReceiveLog AddFaxReceiveLog=[{0}]",
                        log.ToString());
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Windows hook event handler.
        /// </summary>
        /// <param name="sender">The object which called with this event.</param>
        /// <param name="e">The object which keep the event argument.</param>
        private void windowsHookEventHandler(object sender, CDtHookEventArgs e)
        {
            // Hook events are ignored until gadgets exist.
            if (m_gadgetManager != null)
            {
                // Ctrl (+Dragging) key is pushed.
                if (e.EventType == DtHookEventType.KeyPushedWithDragging)
                {
                    try
                    {
                        // The cursor position in device pixels is converted by
                        // CDtScreen.ConvertFromDevice and then cast to int, which truncates. For
                        // example, 150.6 becomes 150.
                        System.Windows.Point point = CDtScreen.ConvertFromDevice(System.Windows.Forms.Cursor.Position);
                        m_gadgetManager.ShowGadgetsTopMost(e.PushedKey, (int)point.X, (int)point.Y);
                    }
                    catch ( Exception exp )
                    {
                        // A failure while raising gadgets is logged and not rethrown, so the hook
                        // monitor's event does not see it.
                        s_logger.LogErrorException(exp);
                    }
                }
                // Key is released.
                else if (e.EventType == DtHookEventType.ReleaseDragging)
                {
                    // Releasing the key undoes the top-most display. Other hook event types are
                    // ignored.
                    m_gadgetManager.ReleaseGadgetsTopMost();
                }
            }
        }

        /// <summary>
        /// Run a log viewer.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">event args</param>
        private void logOpenEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Both resets get null rather than the target lists that gadgetOpenLogEventHandler
                // builds.
                m_logViewModel.ResetDisplayPrinter(null);
                m_logViewModel.ResetDisplayFax(null);
                CDtLogWindow.GetInstance().Show(m_logViewModel);
                // The tab is chosen only when none is selected yet, so an earlier choice is kept.
                // The icon-specific handlers below always force their own tab.
                if (m_logViewModel.SelectedLogType == DtMonitorLogType.None)
                    m_logViewModel.SelectedLogType = DtMonitorLogType.Print;
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught in these log openers. Other exceptions
                // propagate to the raiser of the menu event.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Run a log viewer.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">event args</param>
        private void printLogOpenEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Opening from the completion icon hides that icon first, then shows the window
                // and forces the Print tab.
                m_jobIconManager.HideJobCompletionIcon();

                m_logViewModel.ResetDisplayPrinter(null);
                m_logViewModel.ResetDisplayFax(null);
                CDtLogWindow.GetInstance().Show(m_logViewModel);
                m_logViewModel.SelectedLogType = DtMonitorLogType.Print;
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Run a log viewer.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">event args</param>
        private void faxSendLogOpenEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Same steps as the print handler, but it forces the FaxSend tab.
                m_jobIconManager.HideJobCompletionIcon();

                m_logViewModel.ResetDisplayPrinter(null);
                m_logViewModel.ResetDisplayFax(null);
                CDtLogWindow.GetInstance().Show(m_logViewModel);
                m_logViewModel.SelectedLogType = DtMonitorLogType.FaxSend;
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
       
        /// <summary>
        /// Run a log viewer.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">event args</param>
        private void faxReceiptLogOpenEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The fax-receive icon belongs to the main icon, not the job icon manager, so it
                // is hidden there before the FaxReceive tab is forced.
                m_mainIcon.HideFaxReceiveIcon();

                m_logViewModel.ResetDisplayPrinter(null);
                m_logViewModel.ResetDisplayFax(null);
                CDtLogWindow.GetInstance().Show(m_logViewModel);
                m_logViewModel.SelectedLogType = DtMonitorLogType.FaxReceive;
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// Gadget open log event handler.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">event args</param>
        private void gadgetOpenLogEventHandler(object sender, CDtOpenLogEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "e.TargetPrinterName=[{0}], e.TargetFaxName=[{1}]",
                    e.TargetPrinterName,
                    e.TargetFaxName);

                if (e != null)
                {

                    // Each printer name becomes a display target. The third constructor argument
                    // is true only for the name equal to TargetPrinterName, ignoring case. For
                    // example, names A and B with target b give false for A and true for B.
                    if (e.PrinterNameList != null && e.PrinterNameList.Count > 0)
                    {
                        List<CDtDisplayTarget> groups = new List<CDtDisplayTarget>();

                        foreach (string printerName in e.PrinterNameList)
                        {
                            CDtDisplayTarget target = new CDtDisplayTarget(
                                printerName,
                                DisplayTargetType.Printer,
                                !string.IsNullOrEmpty(e.TargetPrinterName) && e.TargetPrinterName.Equals(printerName, StringComparison.OrdinalIgnoreCase));
                            groups.Add(target);
                        }

                        m_logViewModel.ResetDisplayPrinter(groups);
                    }
                    else
                    {
                        // A missing or empty list resets with null, as the menu openers do.
                        m_logViewModel.ResetDisplayPrinter(null);
                    }

                    // Set FAX name
                    if (e.FaxNameList != null && e.FaxNameList.Count > 0)
                    {
                        // Fax names are built the same way, matched against TargetFaxName.
                        List<CDtDisplayTarget> groups = new List<CDtDisplayTarget>();

                        foreach (string faxName in e.FaxNameList)
                        {
                            CDtDisplayTarget target = new CDtDisplayTarget(
                                faxName,
                                DisplayTargetType.Printer,
                                !string.IsNullOrEmpty(e.TargetFaxName) && e.TargetFaxName.Equals(faxName, StringComparison.OrdinalIgnoreCase));
                            groups.Add(target);
                        }

                        m_logViewModel.ResetDisplayFax(groups);
                    }
                    else
                    {
                        m_logViewModel.ResetDisplayFax(null);
                    }

                    // The window is shown only after both target lists are set. The tab is then
                    // chosen only if none was selected before.
                    CDtLogWindow.GetInstance().Show(m_logViewModel);

                    if (m_logViewModel.SelectedLogType == DtMonitorLogType.None)
                        m_logViewModel.SelectedLogType = DtMonitorLogType.Print;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Show the property window.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">event args</param>
        private void showPropertyEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // If the previous window does not exist
                if (m_settingWindow == null)
                {
                    m_settingWindow = new CDtSettingWindow();
                    // Setting changes are applied to the main icon as they are raised. Closed
                    // clears the field so that a new window can be built.
                    m_settingWindow.SettingChangedEvent += settingChangedEventHandler;
                    m_settingWindow.Closed += settingWindowClosedEventHandler;

                    // Show Setting window.
                    m_settingWindow.ShowWindow();
                }
                else
                {
                    if (m_settingWindow.WindowState == WindowState.Minimized)
                        m_settingWindow.WindowState = WindowState.Normal;

                    if (!m_settingWindow.IsActive)
                        m_settingWindow.Activate();
                }
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
       
        /// <summary>
        /// Event handler for updating log viewer monitoring settings. 
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">Event arguments</param>
        private void updateMonitorSetupInfodEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Reload monitoring setup information.
                if (m_jobManager != null)
                {
                    // m_jobManager is null after sessionEndingEventHandler or an exit handler has
                    // disposed it, and the reload is skipped then.
                    m_jobManager.UpdateMonitorSetupInfo();
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Event handler for change session event.
        /// </summary>
        /// <param name="sender">Sender instance</param>
        /// <param name="e">Event arguments</param>
        private void sessionSwitchEventHandler(object sender, SessionSwitchEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "e.Reason=[{0}]",
                    e.Reason.ToString());

                // Lock and unlock only flip m_isSessionLock, which handlefaxReceived passes to the
                // gadgets.
                if (e.Reason == SessionSwitchReason.SessionLock)
                {
                    m_isSessionLock = true;
                }
                else if (e.Reason == SessionSwitchReason.SessionUnlock)
                {
                    m_isSessionLock = false;
                }
                else if (e.Reason == SessionSwitchReason.ConsoleConnect)
                {
                    // If the job manager was disposed and cleared, it is rebuilt with the same
                    // four handler fields as in the constructor. Initialize runs on every console
                    // connect, whether or not the manager was rebuilt.
                    if ( m_jobManager == null)
                    {
                        s_logger.LogWarning("m_jobManager == null ???");
                        m_jobManager = new CDtJobManager(m_gadgetManager);

                        m_jobStateChangedEventHandler = jobStateChangedEventHandler;
                        m_jobManager.JobStateChangedEvent += m_jobStateChangedEventHandler;
                
                        m_jobCompletedEventHandler = jobCompletedEventHandler;
                        m_jobManager.JobCompletedEvent += m_jobCompletedEventHandler;
                
                        m_faxRecieveEventHandler = faxRecieveEventHandler;
                        m_jobManager.FaxRecieveEvent += m_faxRecieveEventHandler;

                        m_traceErrorEventHandler = traceErrorEventHandler;
                        m_jobManager.TraceErrorNotificationEvent += m_traceErrorEventHandler;
                    }
                    m_jobManager.Initialize(false);
                }
                else if (e.Reason == SessionSwitchReason.ConsoleDisconnect)
                {
                    // Console disconnect shuts the manager down but keeps the object, so a later
                    // connect initialises the same instance again. Other switch reasons are
                    // ignored.
                    if (m_jobManager != null)
                        m_jobManager.Shutdown(true);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Occurs when Windows is shutting down or the user is logging out.<br/>
        /// サーバーシャットダウン
        /// <see cref="Microsoft.Win32.SessionEndingEventHandler"/>.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">
        /// A <see cref="Microsoft.Win32.SessionEndingEventArgs"/> object that
        /// contains the arguments for the event.
        /// </param>
        private void sessionEndingEventHandler(object sender, SessionEndingEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "e.Reason=[{0}]",
                    e.Reason.ToString());

                // Unregister the event handler
                if (m_jobManager != null)
                {
                    // Handlers are removed before the job manager is disposed, so no job event
                    // reaches this object during teardown. Each field is nulled, so another
                    // shutdown path will not remove it twice.
                    if (m_jobStateChangedEventHandler != null)
                    {
                        m_jobManager.JobStateChangedEvent -= m_jobStateChangedEventHandler;
                        m_jobStateChangedEventHandler = null;
                    }

                    if (m_jobCompletedEventHandler != null)
                    {
                        m_jobManager.JobCompletedEvent -= m_jobCompletedEventHandler;
                        m_jobCompletedEventHandler = null;
                    }

                    if (m_faxRecieveEventHandler != null)
                    {
                        m_jobManager.FaxRecieveEvent -= m_faxRecieveEventHandler;
                        m_faxRecieveEventHandler = null;
                    }

                    if (m_traceErrorEventHandler != null)
                    {
                        m_jobManager.TraceErrorNotificationEvent -= m_traceErrorEventHandler;
                        m_traceErrorEventHandler = null;
                    }
                }

                if (m_jobManager != null)
                {
                    // This path disposes the job manager before Dispose(), saves gadget settings
                    // with false, and does not end the process itself.
                    m_jobManager.Dispose();
                    m_jobManager = null;
                }

                // Gadget disposal process.
                if (m_gadgetManager != null)
                {
                    m_gadgetManager.SaveGadgetSettings(false);
                    m_gadgetManager.IsShutdown = true;
                }

                // Log window close.
                CDtLogWindow logWindow = CDtLogWindow.GetInstance();
                // Log-window UI settings are saved only when the window has been shown.
                if (logWindow.IsShown)
                    logWindow.SaveUISettingInfo();

                // Flush initialization log.
                CIwLogManager.LogForceFlush();

                // Dispose.
                Dispose();
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Exit the TPM.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">event args</param>
        private void mainIconMenuExitEventHandler(object sender, EventArgs e)
        {
            // The exit code stays 0 unless the teardown throws, in which case it becomes -1.
            int exitCode = 0;
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Print event log.
                s_logger.LogCommand("PrinterMonitor_Application_End(MainIconExit)");

                // Unregister the event handler
                if (m_jobManager != null)
                {
                    if (m_jobStateChangedEventHandler != null)
                    {
                        m_jobManager.JobStateChangedEvent -= m_jobStateChangedEventHandler;
                        m_jobStateChangedEventHandler = null;
                    }

                    if (m_jobCompletedEventHandler != null)
                    {
                        m_jobManager.JobCompletedEvent -= m_jobCompletedEventHandler;
                        m_jobCompletedEventHandler = null;
                    }

                    if (m_faxRecieveEventHandler != null)
                    {
                        m_jobManager.FaxRecieveEvent -= m_faxRecieveEventHandler;
                        m_faxRecieveEventHandler = null;
                    }

                    if (m_traceErrorEventHandler != null)
                    {
                        m_jobManager.TraceErrorNotificationEvent -= m_traceErrorEventHandler;
                        m_traceErrorEventHandler = null;
                    }
                }

                // Gadget disposal process.
                if (m_gadgetManager != null)
                {
                    // Gadget settings are saved with true here and in the external exit path, and
                    // with false when the session ends.
                    m_gadgetManager.SaveGadgetSettings(true);
                    m_gadgetManager.IsShutdown = true;
                }

                // Log window close.
                CDtLogWindow logWindow = CDtLogWindow.GetInstance();
                if (logWindow.IsShown)
                    logWindow.SaveUISettingInfo();

                // When the reception of outbound job status, Dispose the object to job events.
                Dispose();

                // Destroys the job manager.
                if (m_jobManager != null)
                {
                    // Here the job manager is disposed after Dispose(), the reverse of the
                    // session-ending order. Its handlers were already removed above.
                    m_jobManager.Dispose();
                    m_jobManager = null;
                }

                // Flush initialization log.
                CIwLogManager.LogForceFlush();
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                CIwLogManager.LogForceFlush();
                exitCode = -1;
            }
            finally
            {
                // Environment.Exit is called from the finally, so the process ends whether or not
                // the teardown succeeded.
                CIwLogManager.LogForceFlush();

                // Exit code.
                Environment.Exit(exitCode);

                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Invoked when WindowControlUtility receive exit event.
        /// </summary>
        /// <param name="sender">The object which called this event.</param>
        /// <param name="e">An instance of class extends EventArgs.</param>
        private void processExitRecieveEventHandler(object sender, EventArgs e)
        {
            // Same teardown as the tray Exit menu. It is triggered through the named exit event
            // that m_exitHandler was created with.
            int exitCode = 0;
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Print event log.
                s_logger.LogCommand("Application_Exit_Event_Recieved.");

                // Unregister the event handler
                if (m_jobManager != null)
                {
                    if (m_jobStateChangedEventHandler != null)
                    {
                        m_jobManager.JobStateChangedEvent -= m_jobStateChangedEventHandler;
                        m_jobStateChangedEventHandler = null;
                    }

                    if (m_jobCompletedEventHandler != null)
                    {
                        m_jobManager.JobCompletedEvent -= m_jobCompletedEventHandler;
                        m_jobCompletedEventHandler = null;
                    }

                    if (m_faxRecieveEventHandler != null)
                    {
                        m_jobManager.FaxRecieveEvent -= m_faxRecieveEventHandler;
                        m_faxRecieveEventHandler = null;
                    }

                    if (m_traceErrorEventHandler != null)
                    {
                        m_jobManager.TraceErrorNotificationEvent -= m_traceErrorEventHandler;
                        m_traceErrorEventHandler = null;
                    }
                }

                // Gadget disposal process.
                if (m_gadgetManager != null)
                {
                    m_gadgetManager.SaveGadgetSettings(true);
                    m_gadgetManager.IsShutdown = true;
                }

                // Log window close.
                CDtLogWindow logWindow = CDtLogWindow.GetInstance();
                if (logWindow.IsShown)
                    logWindow.SaveUISettingInfo();

                // When the reception of outbound job status, Dispose the object to job events.
                Dispose();

                // Destroys the job manager.
                if (m_jobManager != null)
                {
                    m_jobManager.Dispose();
                    m_jobManager = null;
                }

                // Flush initialization log.
                CIwLogManager.LogForceFlush();
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                CIwLogManager.LogForceFlush();
                exitCode = -1;
                Environment.Exit(0);
            }
            finally
            {
                CIwLogManager.LogForceFlush();
                // The normal path ends through a WPF shutdown with the exit code, plus an exit
                // request to the Windows Forms message loop, instead of Environment.Exit.
                Application.Current.Shutdown(exitCode);
                System.Windows.Forms.Application.Exit();

                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Dispose process.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) releases the parts. SuppressFinalize stops the finalizer from later
            // running Dispose(false).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose process.
        /// </summary>
        /// <param name="disposing">True invoked when called the Dispose().</param>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private void Dispose(bool disposing)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Parts are released in this order: the hook monitor first, so no more hook events
                // arrive, then the job icons, the gadgets through Shutdown, the main icon, the
                // notification windows and the exit-event listener.
                if (disposing)
                {
                    if (m_windowsEventMonitor != null)
                        m_windowsEventMonitor.Dispose();

                    if (m_jobIconManager != null)
                        m_jobIconManager.Dispose();

                    if (m_gadgetManager != null)
                        m_gadgetManager.Shutdown();
    
                    if (m_mainIcon != null)
                        m_mainIcon.Dispose();
                    
                    if (m_notificationWindowManager != null)
                        m_notificationWindowManager.Dispose();

                    if (m_exitHandler != null)
                        m_exitHandler.Dispose();

                    // remove eventhander
                    SystemEvents.SessionEnding -= sessionEndingEventHandler;
                    // These static events hold a reference to this object. Removing both handlers
                    // lets it be collected and stops session events from reaching a disposed
                    // instance.
                    SystemEvents.SessionSwitch -= sessionSwitchEventHandler;
                }

                // Flush log.
                CIwLogManager.LogForceFlush();
            }
            catch (Exception ex)
            {
                // A failure during release is logged and not rethrown, so the shutdown handlers
                // that call Dispose() continue with their remaining steps.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Destractor.
        /// </summary>
        ~CDtTaskTrayMain()
        {
            try
            {
                // The finalizer passes false, so only the log flush runs and the managed parts are
                // not touched. Any exception is swallowed.
                Dispose(false);
            }
            catch (Exception)
            {
                // nothing
            }
        }
    }
}
