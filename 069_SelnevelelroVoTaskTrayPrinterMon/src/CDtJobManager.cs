/*
 * Keeps the task tray's view of which printers and fax drivers are traced and what jobs they hold,
 * and passes job, device and fax-receive results to listeners as events. The constructor starts a
 * dedicated STA thread with its own dispatcher. Initialize, UpdateMonitorSetupInfo, gadget changes
 * and the final teardown are queued onto that dispatcher, and every listener event is raised with
 * a synchronous Invoke on the dispatcher of the constructing thread. Gadget settings become three
 * IP-keyed printer dictionaries (print, fax send, fax receive), and one job monitor per IP is
 * built from them; spooler notifications and job-monitor callbacks then add, complete and drop
 * jobs on those entries. Open jobs are written to a job file at teardown and read back by
 * Initialize. A shutdown flag is tested between steps so long work stops early, and Shutdown waits
 * while the configuring flag is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.JobManager.Import;
using Selnevel.elroVo.JobManager.Trace;
using Selnevel.elroVo.TaskTray.Gadget;

#pragma warning disable 1591

namespace Selnevel.elroVo.TaskTray.PrinterMonitor {
    /// <summary>
    /// This class manage some Job management features.
    /// </summary>
    class CDtJobManager : IDisposable {

        #region Private Properties

        /// <summary>
        /// Machine Name
        /// </summary>
        string m_machineName = null;

        /// <summary>
        /// client host names of this machine
        /// </summary>
        List<string> m_clientHostNames = new List<string>();

        /// <summary>
        /// client Ip addresses of this machine
        /// </summary>
        List<string> m_clientAddresses = new List<string>();

        /// <summary>
        /// User Name
        /// </summary>
        string m_userName = null;

        /// <summary>
        /// Gadgetのマネージャクラスです。
        /// </summary>
        private GadgetManager m_gadgetManager = null;

        /// <summary>
        /// Dispatcher of the thread that constructed this object. Every listener event is raised
        /// through a synchronous Invoke on it, so the job manager thread blocks until the listeners
        /// on that thread have returned.
        /// </summary>
        private Dispatcher m_ownerDispatcher = null;

        /// <summary>
        /// Background STA thread whose body is jobManagerThread; Dispose aborts it after running
        /// Shutdown.
        /// </summary>
        private Thread m_jobManagerThread = null;

        /// <summary>
        /// Dispatcher of the job manager thread. That thread sets it before the constructor returns
        /// and sets it back to null when its loop ends, and the public methods skip queuing work
        /// while it is null.
        /// </summary>
        private Dispatcher m_jobManagerDispatcher = null;

        //Dictionary key=IpAddress, value=IList<CDtPrinterInfo>
        Dictionary<string, IList<CDtPrinterInfo>> m_monitorPrintList = null;

        /// <summary>
        /// Same IP-to-printers layout as the print list, holding the fax drivers traced for
        /// sending; setMonitorInfo creates its entries with the FaxSend type.
        /// </summary>
        Dictionary<string, IList<CDtPrinterInfo>> m_monitorFaxSendList = null;

        /// <summary>
        /// Same layout for fax receive; setMonitorInfo only stores DesktopDevice printers here, so
        /// every entry is of that model.
        /// </summary>
        Dictionary<string, IList<CDtPrinterInfo>> m_monitorFaxRecieveList = null;

        /// <summary>
        /// One CDtJobMonitor per IP found in any of the three printer dictionaries. buildJobMonitor
        /// keeps it in step with them by turning each monitor's print, fax-send and fax-receive
        /// roles on and off.
        /// </summary>
        IDictionary<string, CDtJobMonitor> m_jobMonitorList = null;

        /// <summary>
        /// Delegate that Initialize subscribes to the gadget manager's GadgetChangedEvent.
        /// </summary>
        EventHandler<CDtSettingChangedEventArgs> m_gadgetChangedEventHandler = null;

        /// <summary>
        /// Delegate subscribed to NetworkChange.NetworkAvailabilityChanged in Initialize; the
        /// teardown unsubscribes it and sets it to null.
        /// </summary>
        NetworkAvailabilityChangedEventHandler m_networkChangedEventHandler = null;

        /// <summary>
        /// Delegate subscribed to the importer's ImportJobEvent. Initialize creates it only while
        /// it is null, and the teardown unsubscribes it and sets it to null.
        /// </summary>
        EventHandler<CDtImportEventArgs> m_faxHistoryImportEventHandler = null;

        /// <summary>
        /// Vista以降かどうか
        /// </summary>
        bool m_isLaterVista = false;

        /// <summary>
        /// is Configuring Now?
        /// </summary>
        bool m_isConfiguring = false;

        /// <summary>
        /// is Shutting Now?
        /// </summary>
        bool m_isShuttingDown = false;

        /// <summary>
        /// Folder passed to the importer manager during initialization; computed once, when the
        /// type is first used.
        /// </summary>
        public static readonly string SettingFolderPath = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral);

        #endregion Private Properties

        /// <summary>
        /// JobManager event handler 'JobCompletedEvent'
        /// </summary>
        public event EventHandler<CDtJobStatusEventArgs> JobCompletedEvent;

        /// <summary>
        /// JobManager event handler 'JobStateChangedEvent'
        /// </summary>
        public event EventHandler<CDtJobStatusEventArgs> JobStateChangedEvent;

        /// <summary>
        /// Raised on the owner thread once for each fax-receive printer at the reporting IP, each
        /// time with its own argument object built by createEventArgs.
        /// </summary>
        public event EventHandler<CDtFaxResultEventArgs> FaxRecieveEvent;

        /// <summary>
        /// Passes a job monitor's trace error notification to the owner thread with the original
        /// sender and arguments.
        /// </summary>
        public event EventHandler<EventArgs> TraceErrorNotificationEvent;

        #region Ctor_For GadgetManagerUtil

        /// <summary>
        /// constructor for GadgetManagerUtil
        /// </summary>
        /// <param name="i_gadgetManager">GadgetManager</param>
        public CDtJobManager(GadgetManager i_gadgetManager) {
            CDtMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Machine and user names are captured once and passed to every job monitor created
            // later. The machine name is also the first identity isCurrentMachine compares
            // against.
            m_machineName = Environment.MachineName;

            m_userName = Environment.UserName;

            // Evaluated once; handlePrinterNotifyJob uses it to decide how a network printer's job
            // is attributed to this machine.
            m_isLaterVista = isLaterVista();

            // save OwnerThread Dispatcher
            m_ownerDispatcher = Dispatcher.CurrentDispatcher;

            // Its GadgetList says which printers to trace, and Initialize subscribes to its change
            // event.
            m_gadgetManager = i_gadgetManager;

            // The manual-reset event makes the constructor block until the new thread has stored
            // its dispatcher, so m_jobManagerDispatcher is set before Initialize or any other
            // public call tries to queue work. The handle is disposed only after WaitOne returns,
            // which is after the thread has called Set.
            using (EventWaitHandle eweHandle = new EventWaitHandle(false, EventResetMode.ManualReset)) {
                m_jobManagerThread = new Thread(new ParameterizedThreadStart(jobManagerThread));
                // The apartment state must be set before Start, because the thread hosts a
                // Dispatcher loop for all queued work.
                m_jobManagerThread.SetApartmentState(ApartmentState.STA);
                // A background thread does not keep the process alive while its dispatcher loop is
                // still running.
                m_jobManagerThread.IsBackground = true;
                m_jobManagerThread.Start(eweHandle);
                eweHandle.WaitOne();
            }

            CDtMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        #endregion Ctor_For GadgetManagerUtil

        #region Public Methods

        /// <summary>
        /// Builds the whole monitoring setup on the job manager thread. With i_sync true the caller
        /// blocks until it finishes; otherwise it is only queued. Nothing happens when the job
        /// manager dispatcher is null.
        /// </summary>
        public void Initialize(bool i_sync) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            // Clearing the dispose flag lets a later Dispose run its shutdown again after this
            // re-initialization.
            m_disposed = false;

            #region JobManager Initialize Continuation

            // The order matters. Subscriptions and empty dictionaries come first, then the printer
            // lists, then the per-IP job monitors built from those lists, then the spooler
            // notification monitor, and last the saved jobs, which can only be attached once the
            // printers and monitors exist.
            Action jobManagerInitialize = () => {

                // Shutdown can set the flag at any moment, so it is tested before each costly step
                // and the remaining steps are skipped.
                if (isShuttingDown(logMethodName)) {
                    return;
                }

                try {

                    CDtMonitorConstants.Logger.LogFunctionStart(logMethodName);

                    // While this is true, Shutdown waits before tearing anything down. The finally
                    // block resets it, even after an early return or an exception.
                    m_isConfiguring = true;

                    // create EventHandler
                    m_gadgetChangedEventHandler = new EventHandler<CDtSettingChangedEventArgs>(gadgetChangedEventHandler);

                    // Add Event Handler
                    m_gadgetManager.GadgetChangedEvent += m_gadgetChangedEventHandler;

                    // New dictionaries replace any earlier ones, so a repeated Initialize starts
                    // from empty lists.
                    m_jobMonitorList = new Dictionary<string, CDtJobMonitor>();

                    m_monitorPrintList = new Dictionary<string, IList<CDtPrinterInfo>>();

                    m_monitorFaxSendList = new Dictionary<string, IList<CDtPrinterInfo>>();

                    m_monitorFaxRecieveList = new Dictionary<string, IList<CDtPrinterInfo>>();

                    m_networkChangedEventHandler = new NetworkAvailabilityChangedEventHandler(networkAvailabilityChangedEventHandler);

                    // Add Event Handler
                    NetworkChange.NetworkAvailabilityChanged += m_networkChangedEventHandler;

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    // printer monitor list
                    List<string> addPrinters = buildMonitorList();

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    // Job Monitor 
                    buildJobMonitor();

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    // Printer Notification Monitor 
                    startPrinterNotifyMonitor();

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    // PrinterNotifyMonitorの起動中にPrinterAddイベントが起きると、
                    // 監視対象として登録されないため、ここで再度PrinterNotifyMonitorに対象を登録します。
                    if (addPrinters != null && addPrinters.Count > 0) {
                        // Names that buildMonitorList has just added are registered again after
                        // Start, as the comment above explains. Only print and fax-send additions
                        // are in this list.
                        foreach (string printer in addPrinters) {
                            CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                            notifyMon.AddPrinter(printer);
                        }
                    }

                    // Import AddressBook and RSS journal
                    CDtImporterManager.Instance.Initialize(SettingFolderPath);

                    // Set Event
                    if (m_faxHistoryImportEventHandler == null)
                        m_faxHistoryImportEventHandler = new EventHandler<CDtImportEventArgs>(faxHistoryImportEventHandler);

                    // Subscribed after the importer is initialized. The handler field is reused
                    // once created, so the same delegate instance is always the one attached.
                    CDtImporterManager.Instance.ImportJobEvent += m_faxHistoryImportEventHandler;

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    // read JOBFILE
                    readJobInfoFile();
                }
                finally {
                    // Reset in finally so that an early shutdown return does not leave Shutdown
                    // waiting forever.
                    m_isConfiguring = false;
                    CDtMonitorConstants.Logger.LogFunctionEnd(logMethodName);
                }
            };

            #endregion JobManager Initialize Continuation

            // Invoke runs the steps on the job manager thread and returns when they finish;
            // BeginInvoke only queues them and returns at once.
            if (i_sync) {
                if (m_jobManagerDispatcher != null)
                    m_jobManagerDispatcher.Invoke(jobManagerInitialize);
            }
            else {
                if (m_jobManagerDispatcher != null)
                    m_jobManagerDispatcher.BeginInvoke(jobManagerInitialize);
            }
        }

        /// <summary>
        /// Re-reads the port data of each traced printer. If anything changed, or some gadget lists
        /// printers that are not traced yet, it rebuilds the lists and job monitors. The work is
        /// always queued asynchronously on the job manager thread.
        /// </summary>
        public void UpdateMonitorSetupInfo() {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            Action jobManagerUpdateMonitorSetupInfo = () => {

                if (isShuttingDown(logMethodName)) {
                    return;
                }

                try {

                    CDtMonitorConstants.Logger.LogFunctionStart(logMethodName);

                    m_isConfiguring = true;

                    // Shared by the three checkMonitorSetupInfo calls; any of them can set it
                    // through ref.
                    bool isChanged = false;

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    //monitorList(printer)
                    checkMonitorSetupInfo(DtMonitorType.Print, ref m_monitorPrintList, ref isChanged);

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    //monitorList(fax send)
                    checkMonitorSetupInfo(DtMonitorType.FaxSend, ref m_monitorFaxSendList, ref isChanged);

                    if (isShuttingDown(logMethodName)) {
                        return;
                    }

                    //monitorList(fax recieve)
                    checkMonitorSetupInfo(DtMonitorType.FaxRecieve, ref m_monitorFaxRecieveList, ref isChanged);

                    // A rebuild is also needed without port changes when a gadget monitors a
                    // printer missing from the lists. isContinueUpdateSetting returns true in that
                    // case, and the loop stops at the first such gadget.
                    if (!isChanged) {
                        foreach (var gadget in m_gadgetManager.GadgetList) {
                            if (isContinueUpdateSetting(gadget)) {
                                isChanged = true;
                                break;
                            }
                        }
                    }

                    // The rebuild repeats the Initialize sequence, except that the notify monitor
                    // is already running and the job file is not read again.
                    if (isChanged) {
                        List<string> addPrinters = null;

                        // MonitorList
                        addPrinters = buildMonitorList();

                        // Job Monitor
                        buildJobMonitor();

                        // PrinterNotifyMonitorの起動中にPrinterAddイベントが起きると、
                        // 監視対象として登録されないため、ここで再度PrinterNotifyMonitorに対象を登録します。
                        if (addPrinters != null && addPrinters.Count > 0) {
                            foreach (string printer in addPrinters) {
                                CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                                notifyMon.AddPrinter(printer);
                            }
                        }
                    }
                }
                finally {
                    m_isConfiguring = false;
                    CDtMonitorConstants.Logger.LogFunctionEnd(logMethodName);
                }
            };

            if ( m_jobManagerDispatcher != null) m_jobManagerDispatcher.BeginInvoke(jobManagerUpdateMonitorSetupInfo);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Body of the dedicated thread. It publishes its dispatcher, signals the waiting
        /// constructor, and then processes queued work until the dispatcher stops or the thread is
        /// aborted.
        /// </summary>
        private void jobManagerThread(object i_handle) {
            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Dispatcher.CurrentDispatcher creates a dispatcher for this thread on first
                // access, and that dispatcher is the one the queued work runs on.
                m_jobManagerDispatcher = Dispatcher.CurrentDispatcher;

                EventWaitHandle eweHandle = i_handle as EventWaitHandle;
                // Set must come after the field is stored; otherwise the constructor could return
                // while m_jobManagerDispatcher is still null.
                eweHandle.Set();

                // Blocks here, running every Invoke and BeginInvoke posted by Initialize,
                // UpdateMonitorSetupInfo, gadget changes and shutdown.
                Dispatcher.Run();
            }
            catch (ThreadAbortException) {
                // Dispose aborts this thread. The abort arrives here and is logged as a caution
                // rather than an error.
                CDtMonitorConstants.Logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Job Manager thread abort.");
            }
            catch (Exception ex) {
                CDtMonitorConstants.Logger.LogErrorException(ex);
            }
            finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // With the field null, later public calls skip queuing instead of posting to a
                // dispatcher that no longer runs.
                m_jobManagerDispatcher = null;
            }
        }

        /// <summary>
        /// OSのバージョンがVista以降かどうか判定します。
        /// </summary>
        /// <returns>true:Operating System is Vista or later<br>false:Operating System is XP for Vista or earlier</br></returns>
        static private bool isLaterVista() {
            CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // True only for the Win32NT platform with a major version of 6 or more. For example,
            // version 6.1 gives true and 5.1 gives false, and any other platform leaves the result
            // false.
            bool result = false;
            try {
                OperatingSystem osInfo = Environment.OSVersion;
                PlatformID id = osInfo.Platform;

                // Windows NT以上か
                if (id != PlatformID.Win32NT) {
                }
                else if (osInfo.Version.Major >= 6) {
                    result = true;
                }
            }
            catch (InvalidOperationException ex) {
                // The exception is logged and not rethrown, so the method returns false.
                CDtMonitorConstants.Logger.LogErrorException(ex);
                // Get an "InvalidOperationException" when the application is running in Web Browser Control.
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                           "result=[{0}]", result.ToString());
            return result;
        }

        /// <summary>
        /// create MonitorList
        /// </summary>
        private List<string> buildMonitorList() {
            // Collects the printer names each gadget wants traced and merges them into the three
            // dictionaries. It returns the print and fax-send names that were newly added, which
            // callers register with the notify monitor.
            List<string> addPrinters = new List<string>();

            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            // During shutdown the empty list is returned, so callers register nothing.
            if (isShuttingDown(logMethodName)) {
                return addPrinters;
            }
            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            // toPrinterNameList de-duplicates names across gadgets. One fax driver can end up in
            // both fax lists when gadgets monitor both sending and receiving.
            List<string> printerNames = new List<string>();
            List<string> i_fax_s = new List<string>();
            List<string> i_fax_r = new List<string>();

            // create monitor list  m_printer、m_fax_s、m_fax_r
            foreach (var gadget in m_gadgetManager.GadgetList) {
                if (gadget.IsMonitorPrint) {
                    // The list is passed in and returned, so one list gathers names from every
                    // gadget.
                    printerNames = toPrinterNameList(gadget.Printers, printerNames);
                }
                if (gadget.IsMonitorFaxSend) {
                    i_fax_s = toPrinterNameList(gadget.Faxs, i_fax_s);
                }
                if (gadget.IsMonitorFaxRecieve) {
                    i_fax_r = toPrinterNameList(gadget.Faxs, i_fax_r);
                }
            }

            List<string> addList;

            // ユーザーにより、プリンタの設定を追加している場合に、
            // 追加したプリンタが監視対象のプリンタかどうかを判定により
            // 監視対象のプリンタであった場合に AddPrinter に登録しています。
            addList = buildMonitorDictionally(printerNames, ref m_monitorPrintList, DtMonitorType.Print);
            // Every name the print pass added is copied into the result.
            if (addList.Count > 0) {
                foreach (string printerName in addList) {
                    addPrinters.Add(printerName);
                }
            }

            // Fax-send additions are collected the same way.
            addList = buildMonitorDictionally(i_fax_s, ref m_monitorFaxSendList, DtMonitorType.FaxSend);
            if (addList.Count > 0) {
                foreach (string printerName in addList) {
                    addPrinters.Add(printerName);
                }
            }

            // ファクス受信監視対象のプリンタは、
            // PrinterNotifyMonitorへの追加は行いますが、
            // addPrintersに対しては記録しません。
            addList = buildMonitorDictionally(i_fax_r, ref m_monitorFaxRecieveList, DtMonitorType.FaxRecieve);

            // Fax-receive additions are deliberately not copied into the result, per the comment
            // above.
            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            return addPrinters;
        }

        /// <summary>
        /// Appends each non-empty printer name from the source that the list does not already
        /// contain, using List.Contains, which compares case-sensitively. A null or empty source
        /// leaves the list as it was.
        /// </summary>
        private static List<string> toPrinterNameList(ObservableCollection<CDtPrinterData> i_sourceList, List<string> i_addList) {
            if (i_sourceList != null && i_sourceList.Count > 0) {
                foreach (CDtPrinterData printerData in i_sourceList) {
                    if (!string.IsNullOrEmpty(printerData.PrinterName) && !i_addList.Contains(printerData.PrinterName)) {
                        i_addList.Add(printerData.PrinterName);
                    }
                }
            }

            return i_addList;
        }

        /// <summary>
        /// create monitor list by printer's IpAddress.
        /// </summary>
        /// <param name="printerList">printer name list.</param>
        /// <param name="i_monitorList">monitor printer.</param>
        /// <returns>added printer list.</returns>
        List<string> buildMonitorDictionally(List<string> printerList, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, DtMonitorType i_monitorType) {
            // There are two paths. A non-empty name list adds the printers that are missing and
            // then _delete removes entries no longer named. A null or empty list sends every entry
            // through _change, which empties the dictionary, so _delete is not reached.
            List<string> addPrinters = new List<string>();

            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return addPrinters;
            }

            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            // Choosing between the add path and the full teardown depends only on whether any
            // gadget named a printer of this type.
            if (printerList != null && printerList.Count > 0) {
                buildMonitorDictionally_add(printerList, ref i_monitorList, i_monitorType, ref addPrinters);
            }
            else {
                buildMonitorDictionally_change(ref i_monitorList, i_monitorType);
            }

            // After _change the dictionary is empty, so this pass runs only when names were given.
            if (i_monitorList != null && i_monitorList.Count > 0) {
                buildMonitorDictionally_delete(printerList, ref i_monitorList, i_monitorType);
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(
                                                            MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            return addPrinters;
        }

        /// <summary>
        /// For each wanted name, every IP bucket is searched case-insensitively. Only names found
        /// in no bucket are created through setMonitorInfo, and those that succeed are reported
        /// back in addPrinters.
        /// </summary>
        private void buildMonitorDictionally_add(List<string> printerList, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, DtMonitorType i_monitorType, ref List<string> addPrinters) {
            foreach (string printerName in printerList) {
                CDtPrinterInfo printerInfo = null;

                if (i_monitorList != null && i_monitorList.Count > 0) {
                    foreach (string ip in i_monitorList.Keys) {
                        // setMonitorInfo creates each bucket as a List<CDtPrinterInfo>, which is
                        // what the as-cast relies on to allow Find.
                        List<CDtPrinterInfo> printerList4Ip = i_monitorList[ip] as List<CDtPrinterInfo>;
                        printerInfo = printerList4Ip.Find(printer => printer.PrinterName.Equals(printerName, StringComparison.OrdinalIgnoreCase));

                        if (printerInfo != null) {
                            break;
                        }
                    }
                }

                if (printerInfo == null) {
                    if (setMonitorInfo(printerName, ref i_monitorList, i_monitorType)) {
                        addPrinters.Add(printerName);
                    }
                }
            }
        }

        /// <summary>
        /// Used when no gadget wants this type any more. Each print or fax-send entry is reported
        /// to the owner as a state change, removed from the notify monitor, unhooked where needed
        /// and disposed, and then the dictionary is emptied. Fax-receive entries are only cleared,
        /// not disposed.
        /// </summary>
        private void buildMonitorDictionally_change(ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, DtMonitorType i_monitorType) {
            if (i_monitorList != null && i_monitorList.Count > 0) {
                foreach (string ip in i_monitorList.Keys) {
                    if (i_monitorType == DtMonitorType.Print || i_monitorType == DtMonitorType.FaxSend) {
                        List<CDtPrinterInfo> printerList = i_monitorList[ip] as List<CDtPrinterInfo>;
                        if (printerList != null && printerList.Count > 0) {
                            foreach (CDtPrinterInfo printerInfo in printerList) {
                                // when gadget changed event handler is print or fax send
                                //  printerName is null or empty monitor type is trace print or trace fax send 
                                //  state is change the notify state of gadget.Printers  is UnMonitor
                                //1.change state
                                if (JobStateChangedEvent != null) {
                                    // The lambda captures the loop variable printerInfo. Invoke is
                                    // synchronous, so the lambda runs before the loop moves on.
                                    Action jobStateChangeNotifyAction = new Action(
                                        () => {
                                            CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                            args.EventType = i_monitorType;

                                            JobStateChangedEvent(printerInfo, args);
                                        }
                                    );

                                    // The job manager thread waits here while listeners on the
                                    // owner thread handle the event.
                                    m_ownerDispatcher.Invoke(jobStateChangeNotifyAction);
                                }

                                //2.PrinterNotifyMonitor
                                CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                                notifyMon.RemovePrinter(printerInfo.PrinterName);

                                //3.del notify menber
                                if (i_monitorType == DtMonitorType.Print)
                                    printerInfo.DeviceStatusEvent -= new EventHandler<CDtDeviceStatusEventArgs>(printerDeviceStatusEventHandler);

                                //4.del Job cache of printerInfo
                                printerInfo.Dispose();
                            }
                        }
                    }
                }
                // Cleared after the loop, because a dictionary cannot change while it is being
                // enumerated.
                i_monitorList.Clear();
            }
        }

        /// <summary>
        /// Removes entries whose names are no longer in printerList. Names to drop are gathered per
        /// bucket before removal, and emptied IP keys are gathered and removed after the outer
        /// loop, because neither collection may change while it is enumerated. A null or empty
        /// printerList marks nothing.
        /// </summary>
        private void buildMonitorDictionally_delete(List<string> printerList, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, DtMonitorType i_monitorType) {
            List<string> deletePrinterIp = new List<string>();

            // Remove the Printer From _->_Monitor List
            foreach (string ip in i_monitorList.Keys) {
                List<CDtPrinterInfo> printerList4Ip = i_monitorList[ip] as List<CDtPrinterInfo>;
                if (printerList4Ip != null && printerList4Ip.Count > 0) {
                    List<string> deletePrinterName = new List<string>();
                    foreach (CDtPrinterInfo printerInfo in printerList4Ip) {
                        if (printerList != null && printerList.Count > 0) {
                            // Find returns null when no wanted name matches case-insensitively,
                            // and that marks the entry for removal.
                            string targetPrinter = printerList.Find(printerName => printerName.Equals(printerInfo.PrinterName, StringComparison.OrdinalIgnoreCase));
                            if (string.IsNullOrEmpty(targetPrinter)) {
                                deletePrinterName.Add(printerInfo.PrinterName);
                            }
                        }
                    }

                    if (deletePrinterName != null && deletePrinterName.Count > 0) {
                        foreach (string deletePrinter in deletePrinterName) {
                            {
                                CDtPrinterInfo printerInfo = printerList4Ip.Find(printer => printer.PrinterName.Equals(deletePrinter, StringComparison.OrdinalIgnoreCase));

                                if (printerInfo != null) {
                                    // Only print and fax-send entries are reported and removed
                                    // from the notify monitor; fax-receive entries go straight to
                                    // removal and disposal.
                                    if (i_monitorType == DtMonitorType.Print || i_monitorType == DtMonitorType.FaxSend) {
                                        //1.change state
                                        if (JobStateChangedEvent != null) {
                                            Action jobStateChangeNotifyAction = new Action(
                                                () => {
                                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                                    args.EventType = i_monitorType;

                                                    JobStateChangedEvent(printerInfo, args);
                                                }
                                                );

                                            m_ownerDispatcher.Invoke(jobStateChangeNotifyAction);
                                        }

                                        //2.PrinterNotifyMonitor
                                        CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                                        notifyMon.RemovePrinter(printerInfo.PrinterName);
                                    }

                                    CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "remove printerInfo=[{0}] at {1}",
                                        printerInfo.ToString(), MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                                    //3.del from MonitorList
                                    printerList4Ip.Remove(printerInfo);

                                    //4.del notify menber
                                    if (i_monitorType == DtMonitorType.Print)
                                        printerInfo.DeviceStatusEvent -= new EventHandler<CDtDeviceStatusEventArgs>(printerDeviceStatusEventHandler);

                                    //5.del Job cache of printerInfo
                                    printerInfo.Dispose();
                                    // The local is cleared once the entry has been disposed; the
                                    // lambda above has already run, because Invoke is synchronous.
                                    printerInfo = null;

                                    //6. add not have printer list ip address
                                    if (printerList4Ip.Count == 0) deletePrinterIp.Add(ip);
                                }
                            }
                        }
                    }
                }
            }

            // Empty IP keys are removed only now, after enumeration of the dictionary has ended.
            if (deletePrinterIp.Count > 0) {
                foreach (string ip in deletePrinterIp)
                    i_monitorList.Remove(ip);
            }
        }

        /// <summary>
        /// Creates a printer entry and files it under its IP. It returns true only when the port
        /// query succeeds with an IP and the port value maps to one of the two known device models;
        /// fax receive additionally needs DesktopDevice. Any other result, or shutdown, stores
        /// nothing and returns false.
        /// </summary>
        private bool setMonitorInfo(string i_printer, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, DtMonitorType i_monitorType) {
            bool added = false;

            string logMethodName      = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return added;
            }

            try 
            {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName, 
                    "i_printer=[{0}], i_monitorType=[{1}]", i_printer, i_monitorType.ToString());

                // Only print entries subscribe to device status, which
                // printerDeviceStatusEventHandler passes on as job state changes for that printer.
                CDtPrinterInfo printerInfo = new CDtPrinterInfo(i_monitorType);
                printerInfo.PrinterName = i_printer;

                // Set Event
                if (i_monitorType == DtMonitorType.Print)
                    printerInfo.DeviceStatusEvent += new EventHandler<CDtDeviceStatusEventArgs>(printerDeviceStatusEventHandler);

                string ipAddress = null;
                string remotePort = null;
                Int32 isNotifyTransfered = 0;
                String snmpCommunityName = null;
                Int32 snmpDeviceIndex = 0;

                // Get Print Information
                bool success = CDtTracerUtility.GetPrinterInfo(CDtMonitorConstants.PRINTER_INFO_MODE, printerInfo.PrinterName, ref ipAddress, ref remotePort,
                                                            ref isNotifyTransfered ,ref snmpCommunityName, ref snmpDeviceIndex);
                // The port query can take time, so shutdown is checked again before its result is
                // used.
                if (isShuttingDown(logMethodName)) {
                    return added;
                }

                if (success && !String.IsNullOrEmpty(ipAddress)) {
                    #region deviceModel可変処理

                    // The model comes from the device model name. The desktop device name gives
                    // DesktopDevice, the StandardMIB name gives StandardMIBDevice, and anything else
                    // stays OtherDevice and is not monitored. Fax receive additionally requires
                    // DesktopDevice.
                    DtDeviceModel model = DtDeviceModel.OtherDevice;
                    if (remotePort == CDtMonitorConstants.DEVICE_MODEL_DESKTOP) model = DtDeviceModel.DesktopDevice;
                    else if (remotePort == CDtMonitorConstants.DEVICE_MODEL_STANDARD_MIB) model = DtDeviceModel.StandardMIBDevice;

                    // FaxRecieveモニタのプリンタの場合には、新方式のプリンタのみが、監視対象となります。
                    if (i_monitorType == DtMonitorType.FaxRecieve && model != DtDeviceModel.DesktopDevice) return added;

                    #endregion deviceModel可変処理

                    if (model == DtDeviceModel.OtherDevice) return added;

                    printerInfo.IPAddress = ipAddress;

                    printerInfo.DeviceModel = model;

                    #region turn1051修正

                    // A zero from the query sets IsNotifyTransfered to true and any non-zero value
                    // sets it to false; for example 0 gives true and 1 gives false.
                    printerInfo.IsNotifyTransfered = isNotifyTransfered == 0 ? true : false;

                    #endregion turn1051修正

                    printerInfo.SNMPCommunityName = snmpCommunityName;
                    printerInfo.SNMPDeviceIndex = snmpDeviceIndex;

                    // The port name stored here is what updateMonitorInfo later compares with to
                    // detect a port change.
                    printerInfo.PortName = CDtTracerUtility.GetPortName(printerInfo.PrinterName);

                    // ネットワークプリンタであるか、監視対象に追加する
                    // リモートプリンタかどうかを追加情報に保持します。
                    printerInfo.IsNetworkPrinter = CDtTracerUtility.IsNetworkPrinter(printerInfo.PrinterName);

                    // The dictionary is passed by ref, so a null one is replaced here and the
                    // caller's field sees the new instance.
                    if (i_monitorList == null)
                        i_monitorList = new Dictionary<string, IList<CDtPrinterInfo>>();

                    // Several queues can point to the same device IP, so later ones are appended
                    // to that IP's existing bucket.
                    if (!i_monitorList.ContainsKey(ipAddress)) {
                        i_monitorList.Add(ipAddress, new List<CDtPrinterInfo> { printerInfo });
                    }
                    else {
                        i_monitorList[ipAddress].Add(printerInfo);
                    }

                    CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "set printerInfo=[{0}] at {1}",
                        printerInfo.ToString(), MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    added = true;
                }
                else {
                    // A failed query only logs a warning; nothing is stored and added stays false.
                    CDtMonitorConstants.Logger.LogWarning("cannot get IP Address!! printer=[{0}]", printerInfo.PrinterName);
                }
            } finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName, "added=[{0}]", added.ToString());
            }

            return added;
        }

        /// <summary>
        /// build ジョブモニタ
        /// </summary>
        private void buildJobMonitor() {
            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            // First makes sure every IP in the three dictionaries has a job monitor with the
            // matching roles. Then it turns off roles whose IP has left the matching dictionary,
            // and disposes monitors left with no role.
            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            // add job monitor
            buildJobMonitor_addMonitor();

            List<string> rmJobMonitorList = new List<string>();
            if (m_jobMonitorList != null && m_jobMonitorList.Count > 0) {
                foreach (string ip in m_jobMonitorList.Keys) {
                    CDtJobMonitor jobMonitor = m_jobMonitorList[ip];

                    // Each role is dropped separately, so an IP that is still a fax target keeps
                    // its monitor after it stops being a print target.
                    if (!m_monitorPrintList.ContainsKey(ip)) {
                        if (jobMonitor.OnMonitorPrint) {
                            // Removing with a new delegate works because delegates to the same
                            // method on the same instance compare equal.
                            jobMonitor.PrintJobStatusEvent -= new EventHandler<CDtJobStatusEventArgs>(printJobStatusEventHandler);
                            jobMonitor.RemoveMonitor(DtMonitorType.Print);
                        }
                    }

                    if (!m_monitorFaxSendList.ContainsKey(ip)) {
                        if (jobMonitor.OnMonitorFaxSend) {
                            jobMonitor.FaxSendJobStatusEvent -= new EventHandler<CDtJobStatusEventArgs>(faxSendJobStatusEventHandler);
                            jobMonitor.TraceErrorNotificationEvent -= new EventHandler<EventArgs>(traceErrorNotificationEventHandler);
                            jobMonitor.RemoveMonitor(DtMonitorType.FaxSend);
                        }
                    }

                    if (!m_monitorFaxRecieveList.ContainsKey(ip)) {
                        if (jobMonitor.OnMonitorFaxRecieve) {
                            jobMonitor.FaxRecieveEvent -= new EventHandler<CDtFaxResultEventArgs>(faxRecieveEventHandler);
                            jobMonitor.RemoveMonitor(DtMonitorType.FaxRecieve);
                        }
                    }

                    // A monitor with no role left is disposed and its key queued for removal.
                    if (!jobMonitor.OnMonitorPrint && !jobMonitor.OnMonitorFaxSend && !jobMonitor.OnMonitorFaxRecieve) {
                        jobMonitor.Dispose();
                        rmJobMonitorList.Add(ip);
                    }
                }
            }

            // Keys are removed after enumeration, because the dictionary cannot change while it is
            // enumerated.
            foreach (string ip in rmJobMonitorList) {
                if (m_jobMonitorList.ContainsKey(ip)) {
                    m_jobMonitorList[ip].Dispose();
                    m_jobMonitorList.Remove(ip);
                }
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        /// <summary>
        /// A role is added only when the monitor for that IP lacks it, so repeated rebuilds do not
        /// subscribe handlers twice. Each new monitor reads the trace period from the tool settings
        /// when it is created.
        /// </summary>
        private void buildJobMonitor_addMonitor() {
            if (m_monitorPrintList != null && m_monitorPrintList.Count > 0) {
                foreach (string ip in m_monitorPrintList.Keys) {
                    // m_jobMonitorListにksyを持っていない場合
                    if (!m_jobMonitorList.ContainsKey(ip)) {
                        // The period is read per monitor creation, so a changed setting applies
                        // only to monitors created afterwards.
                        int traceJobPeriod = CDtMonitorToolSettingHandler.Instance.Setting.TraceJobPeriod;
                        CDtJobMonitor jobMonitor = new CDtJobMonitor(ip, m_machineName, m_userName, traceJobPeriod);
                        jobMonitor.PrintJobStatusEvent += new EventHandler<CDtJobStatusEventArgs>(printJobStatusEventHandler);
                        jobMonitor.SetMonitor(DtMonitorType.Print);
                        m_jobMonitorList.Add(ip, jobMonitor);
                    }
                    // m_jobMonitorList has key
                    else {
                        CDtJobMonitor jobMonitor = m_jobMonitorList[ip];
                        if (!jobMonitor.OnMonitorPrint) {
                            jobMonitor.PrintJobStatusEvent += new EventHandler<CDtJobStatusEventArgs>(printJobStatusEventHandler);
                            jobMonitor.SetMonitor(DtMonitorType.Print);
                        }
                    }
                }
            }

            if (m_monitorFaxSendList != null && m_monitorFaxSendList.Count > 0) {
                foreach (string ip in m_monitorFaxSendList.Keys) {
                    if (!m_jobMonitorList.ContainsKey(ip)) {
                        int traceJobPeriod = CDtMonitorToolSettingHandler.Instance.Setting.TraceJobPeriod;
                        CDtJobMonitor jobMonitor = new CDtJobMonitor(ip, m_machineName, m_userName, traceJobPeriod);

                        // Fax-send monitors also subscribe to trace error notifications, as the
                        // comments below explain.
                        jobMonitor.FaxSendJobStatusEvent += new EventHandler<CDtJobStatusEventArgs>(faxSendJobStatusEventHandler);

                        //プリンタのTcpIDが何番なのかを知る、そのためにSNMPを送るモニタが何度も存在しないようにモニタ側のUI効果を使い
                        //モニタは一回のみのSNMPメッセージ送信とします。
                        //それに伴いTraceErrorNotificationEventImportEventイベントハンドラを登録し、SNMPエラーメッセージを受信
                        //TCPポート番号が特定できない等のエラーの場合はトレースが全くできない状態として唯一SNMPエラーメッセージがUI側に渡される

                        jobMonitor.TraceErrorNotificationEvent += new EventHandler<EventArgs>(traceErrorNotificationEventHandler);

                        // The role is set after the handlers are attached.
                        jobMonitor.SetMonitor(DtMonitorType.FaxSend);
                        m_jobMonitorList.Add(ip, jobMonitor);
                    }
                    else {
                        CDtJobMonitor jobMonitor = m_jobMonitorList[ip];
                        if (!jobMonitor.OnMonitorFaxSend) {
                            jobMonitor.FaxSendJobStatusEvent += new EventHandler<CDtJobStatusEventArgs>(faxSendJobStatusEventHandler);

                            //プリンタのTcpIDが何番なのかを知る、そのためにSNMPを送るモニタが何度も存在しないようにモニタ側のUI効果を使い
                            //モニタは一回のみのSNMPメッセージ送信とします。
                            //それに伴いTraceErrorNotificationEventImportEventイベントハンドラを登録し、SNMPエラーメッセージを受信
                            //TCPポート番号が特定できない等のエラーの場合はトレースが全くできない状態として唯一SNMPエラーメッセージがUI側に渡される
                            jobMonitor.TraceErrorNotificationEvent += new EventHandler<EventArgs>(traceErrorNotificationEventHandler);

                            jobMonitor.SetMonitor(DtMonitorType.FaxSend);
                        }
                    }
                }
            }

            // Fax-receive roles follow the same pattern, and their results arrive through
            // faxRecieveEventHandler.
            if (m_monitorFaxRecieveList != null && m_monitorFaxRecieveList.Count > 0) {
                foreach (string ip in m_monitorFaxRecieveList.Keys) {
                    if (!m_jobMonitorList.ContainsKey(ip)) {
                        int traceJobPeriod = CDtMonitorToolSettingHandler.Instance.Setting.TraceJobPeriod;
                        CDtJobMonitor jobMonitor = new CDtJobMonitor(ip, m_machineName, m_userName, traceJobPeriod);
                        jobMonitor.FaxRecieveEvent += new EventHandler<CDtFaxResultEventArgs>(faxRecieveEventHandler);
                        jobMonitor.SetMonitor(DtMonitorType.FaxRecieve);
                        m_jobMonitorList.Add(ip, jobMonitor);
                    }
                    else {
                        CDtJobMonitor jobMonitor = m_jobMonitorList[ip];
                        if (!jobMonitor.OnMonitorFaxRecieve) {
                            jobMonitor.FaxRecieveEvent += new EventHandler<CDtFaxResultEventArgs>(faxRecieveEventHandler);
                            jobMonitor.SetMonitor(DtMonitorType.FaxRecieve);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PrinterNotificationモニタの起動
        /// </summary>
        private void startPrinterNotifyMonitor() {
            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            // Config notifications lead to handlePrinterAdded, handlePrinterDeleted and
            // handlePrinterChanged. Job notifications lead to handlePrinterNotifyJob for print and
            // fax send.
            CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();

            notifyMon.PrinterNotifyConfigEvent += new EventHandler<CDtPrinterNotifyEventArgs>(printerNotifyConfigEventHandler);

            notifyMon.PrinterNotifyJobEvent += new EventHandler<CDtPrinterNotifyEventArgs>(printerNotifyJobEventHandler);

            // Started after both handlers are attached.
            notifyMon.Start();

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        /// <summary>
        /// read job information file
        /// </summary>
        private void readJobInfoFile() {
            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

                // A read failure is logged and treated as no saved jobs, so initialization carries
                // on.
                IList<CDtJobInfoBase> jobList = null;

                try {
                    jobList = CDtJobInfoFile.Read();
                }
                catch (Exception ex) {
                    CDtMonitorConstants.Logger.LogErrorException(ex);
                }

                if (jobList != null && jobList.Count > 0)
                    readJobInfoFile_addJob(jobList);

                // Called even when no jobs were read, so listeners still get each printer's
                // current job list.
                notifyJobState();
            }
            finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
            }
        }

        /// <summary>
        /// Print jobs are matched only against the print dictionary and fax jobs only against the
        /// fax-send dictionary. Jobs of other types, or for printers no longer traced, are not
        /// attached anywhere.
        /// </summary>
        private void readJobInfoFile_addJob(IList<CDtJobInfoBase> jobList) {
            foreach (CDtJobInfoBase jobInfo in jobList) {
                // For DesktopDevice entries the job also goes to that IP's job monitor so tracing resumes.
                // For other models the job is kept only in the printer's list.
                if (jobInfo.JobType == DtJobType.Print) {
                    if (m_monitorPrintList != null && m_monitorPrintList.Count > 0) {
                        foreach (string ip in m_monitorPrintList.Keys) {
                            IList<CDtPrinterInfo> printerList = m_monitorPrintList[ip];

                            if (printerList != null && printerList.Count > 0) {
                                foreach (CDtPrinterInfo printerInfo in printerList) {
                                    if (jobInfo.PrinterName.Equals(printerInfo.PrinterName, StringComparison.OrdinalIgnoreCase)) {
                                        if (printerInfo.DeviceModel == DtDeviceModel.DesktopDevice) {
                                            //JobMonitorListへの登録
                                            if (m_jobMonitorList.ContainsKey(ip)) {
                                                CDtJobMonitor jobMonitor = m_jobMonitorList[ip];
                                                jobMonitor.AddJob(jobInfo);
                                            }
                                        }

                                        //m_printerListへの登録
                                        printerInfo.AddJob(jobInfo);
                                    }
                                }
                            }
                        }
                    }
                } else if (jobInfo.JobType == DtJobType.Fax) {
                    if (m_monitorFaxSendList != null && m_monitorFaxSendList.Count > 0) {
                        foreach (string ip in m_monitorFaxSendList.Keys) {
                            IList<CDtPrinterInfo> printerList = m_monitorFaxSendList[ip];

                            if (printerList != null && printerList.Count > 0) {
                                foreach (CDtPrinterInfo printerInfo in printerList) {
                                    if (jobInfo.PrinterName.Equals(printerInfo.PrinterName, StringComparison.OrdinalIgnoreCase)) {
                                        // A fax-type job is cast to CDtFaxSendJobInfo before being
                                        // attached.
                                        CDtFaxSendJobInfo faxJobInfo = jobInfo as CDtFaxSendJobInfo;

                                        if (printerInfo.DeviceModel == DtDeviceModel.DesktopDevice) {
                                            //JobMonitorListへの登録
                                            if (m_jobMonitorList.ContainsKey(ip)) {
                                                CDtJobMonitor jobMonitor = m_jobMonitorList[ip];
                                                jobMonitor.AddJob(faxJobInfo);
                                            }
                                        }

                                        //m_printerListへの登録
                                        printerInfo.AddJob(faxJobInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// save job information file
        /// </summary>
        private void saveJobInfoFile() {
            // Collects the open jobs from the print and fax-send dictionaries and writes them in
            // one call; fax-receive entries are not read. A save failure is only logged.
            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                List<CDtJobInfoBase> jobList = new List<CDtJobInfoBase>();

                //printer
                saveJobInfoFile_printer(ref jobList);

                //fax
                saveJobInfoFile_fax(ref jobList);

                try {
                    CDtJobInfoFile.Save(jobList, false);
                }
                catch (Exception ex) {
                    CDtMonitorConstants.Logger.LogErrorException(ex);
                }
            }
            finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Jobs in state Unknown or UnSubmitted are skipped and every other state is saved.
        /// Fax-type jobs are cast to CDtFaxSendJobInfo; the rest are added as they are.
        /// </summary>
        private void saveJobInfoFile_printer(ref List<CDtJobInfoBase> i_jobList) {
            if (m_monitorPrintList != null && m_monitorPrintList.Count > 0) {
                foreach (string ip in m_monitorPrintList.Keys) {
                    // The bucket cast relies on setMonitorInfo creating List<CDtPrinterInfo>
                    // buckets.
                    List<CDtPrinterInfo> printerList = m_monitorPrintList[ip] as List<CDtPrinterInfo>;

                    foreach (CDtPrinterInfo printer in printerList) {
                        if (printer.JobList != null && printer.JobList.Count > 0) {
                            foreach (CDtJobInfoBase job in printer.JobList) {
                                // add JobInfoFile List
                                if (job.JobType == DtJobType.Fax) {
                                    if (job.JobState != DtJobState.Unknown && job.JobState != DtJobState.UnSubmitted) {
                                        CDtFaxSendJobInfo faxJobInfo = job as CDtFaxSendJobInfo;
                                        i_jobList.Add(faxJobInfo);
                                    }
                                }
                                else {
                                    if (job.JobState != DtJobState.Unknown && job.JobState != DtJobState.UnSubmitted) {
                                        i_jobList.Add(job);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same filter as saveJobInfoFile_printer, applied to the fax-send dictionary and appended
        /// to the same list.
        /// </summary>
        private void saveJobInfoFile_fax(ref  List<CDtJobInfoBase> i_jobList) {
            if (m_monitorFaxSendList != null && m_monitorFaxSendList.Count > 0) {
                foreach (string ip in m_monitorFaxSendList.Keys) {
                    List<CDtPrinterInfo> printerList = m_monitorFaxSendList[ip] as List<CDtPrinterInfo>;

                    foreach (CDtPrinterInfo printer in printerList) {
                        if (printer.JobList != null && printer.JobList.Count > 0) {
                            foreach (CDtJobInfoBase job in printer.JobList) {
                                // add JobInfoFile List
                                if (job.JobType == DtJobType.Fax) {
                                    if (job.JobState != DtJobState.Unknown && job.JobState != DtJobState.UnSubmitted) {
                                        CDtFaxSendJobInfo faxJobInfo = job as CDtFaxSendJobInfo;
                                        i_jobList.Add(faxJobInfo);
                                    }
                                }
                                else {
                                    if (job.JobState != DtJobState.Unknown && job.JobState != DtJobState.UnSubmitted) {
                                        i_jobList.Add(job);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// gadgetChangedイベントハンドラ
        /// Gadgetのプロパティ「IsMonitorSent,IsMonitorPrint,IsMonitorFaxSend,IsMonitorFaxRecieve」の変更を受けて、gadgetManagerがUI側から呼び出す関数です。
        /// CDtJobManager.Initializeにて、gadgetManagerに登録を行っています。
        /// </summary>
        /// <param name="sender">GadgetManager.GadgetChangedEvent主体</param>
        /// <param name="e">CDtGadgetEventArgs gadget.IsMonitor***が変更したGadgetが入っている</param>
        private void gadgetChangedEventHandler(object sender, CDtSettingChangedEventArgs e) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            // Invokeで使用する、Actionを作成する
            Action jobManagerGadgetChanged = () => {
                // The handler runs later on the job manager thread, so shutdown is checked again
                // at that point.
                if (isShuttingDown(logMethodName)) {
                    return;
                }

                try {

                    // A null argument skips all work; the finally block still resets the flag and
                    // logs the end.
                    if (e != null) {

                        CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName, "IsSettingUpdated=[{0}], CausedBySettingChange=[{1}], IsPrinterListChanged=[{2}]"
                                                                        , e.IsSettingUpdated, e.CausedBySettingChange, e.IsPrinterListChanged);

                        // プリンタリスト更新の場合は、そのまま後続の処理へ進みます。
                        // 次の２パターンを後続の処理へ通過させます
                        // ・ユーザーがUI上から「OK」押下による再設定が行われた場合
                        // ・プリンタリスト更新以外の理由で、「gadgetManager.ReLoadSetting(false)」が呼び出された場合
                        //   （ポーリング間隔の変更等であれば、プリンタの構成を更新する必要がないのでリロードする必要がない為）
                        if (!e.IsPrinterListChanged) {
                            // When the printer list did not change, the sender must be a
                            // GadgetObject. A change not caused by a setting change is ignored,
                            // and a setting that was not updated goes on only if the gadget names
                            // printers that are not traced yet.
                            GadgetObject gadget = sender as GadgetObject;
                            if (gadget == null) {
                                CDtMonitorConstants.Logger.LogError("gadget is null.");
                                return;
                            }

                            //监视对象Gadget数量变化
                            if (!e.CausedBySettingChange) {
                                return;
                            }

                            if (!e.IsSettingUpdated) {
                                if (!isContinueUpdateSetting(gadget)) {
                                    return;
                                }
                            }
                        }

                        // Set only after the early returns, so ignored events do not make Shutdown
                        // wait; the finally block still resets it.
                        m_isConfiguring = true;

                        // プリンタの構成を再構築する処理は、PrinterとFaxの設定が変更された場合に作動します。
                        // FaxとPrinter以外のSentのみの設定変更の依頼にて、ここに注意してください。

                        // PrinterNotifyMonitorの起動中にPrinterAddイベントが起きると、
                        // 監視対象として登録されないため、ここで再度PrinterNotifyMonitorに対象を登録します。
                        List<string> addPrinters = null;

                        // MonitorList
                        addPrinters = buildMonitorList();

                        // Job
                        buildJobMonitor();

                        if (addPrinters != null && addPrinters.Count > 0) {
                            foreach (string printer in addPrinters) {
                                CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                                notifyMon.AddPrinter(printer);
                            }
                        }
                    }
                }
                finally {
                    m_isConfiguring = false;
                    CDtMonitorConstants.Logger.LogFunctionEnd(logMethodName);
                }
            };

            // The work is posted to the job manager thread, so the thread raising the gadget event
            // is not blocked.
            if (m_jobManagerDispatcher != null) m_jobManagerDispatcher.BeginInvoke(jobManagerGadgetChanged);
        }

        /// <summary>
        /// 継続情報更新可否チェックメソッド
        /// </summary>
        /// <param name="i_gadget">gadget</param>
        /// <returns>true:UPDATE</returns>
        private bool isContinueUpdateSetting(GadgetObject i_gadget) {

            // 収集PrintモニタのプリンタリストとGadgetのプリンタリストを監視
            if (i_gadget.IsMonitorPrint) {
                // Each enabled role is checked in turn, and the method returns true at the first
                // role whose list has an untraced printer.
                if (isContinueUpdateSetting(i_gadget, m_monitorPrintList, false)) {
                    return true;
                }
            }

            // 収集Fax SENDモニタのプリンタリストとGadgetのプリンタリストを監視
            if (i_gadget.IsMonitorFaxSend) {
                if (isContinueUpdateSetting(i_gadget, m_monitorFaxSendList, true)) {
                    return true;
                }
            }

            // 収集Fax RECIEVEモニタのプリンタリストとGadgetのプリンタリストを監視
            if (i_gadget.IsMonitorFaxRecieve) {
                if (isContinueUpdateSetting(i_gadget, m_monitorFaxRecieveList, true)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 継続情報更新可否チェックメソッド
        /// </summary>
        /// <param name="i_gadget">gadget</param>
        /// <returns>true:UPDATE</returns>
        private static bool isContinueUpdateSetting(GadgetObject i_gadget, Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, bool i_isFax) {
            // プリンタリスト明示的に　無しなの場合
            if (i_gadget.Printers.Count == 0) {
                // The early exit tests the gadget's print list, for the fax checks as well.
                return false;
            }

            //GadgetのプリンタリストからPrinterNameを切り出す
            IList<string> myList = i_isFax ? i_gadget.Faxs.Select(x => x.PrinterName).ToList() : i_gadget.Printers.Select(x => x.PrinterName).ToList();

            //プリンタ名が一致するかを判定
            foreach (string ip in i_monitorList.Keys) {
                // Each traced printer whose name is in the gadget's list is struck from a copy of
                // that list, and the method returns false as soon as the copy is empty. Example:
                // the gadget names A and B and the dictionary holds only A; B remains, so the
                // result is true and the caller rebuilds.
                List<CDtPrinterInfo> printerList = i_monitorList[ip] as List<CDtPrinterInfo>;

                if (printerList != null && printerList.Count > 0) {
                    foreach (CDtPrinterInfo printerInfo in printerList) {
                        if (myList.Any(x => x.Equals(printerInfo.PrinterName, StringComparison.OrdinalIgnoreCase))) {
                            myList.Remove(printerInfo.PrinterName);
                            if (myList.Count == 0) {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 継続情報更新可否チェックメソッド PRINT用
        /// </summary>
        /// <param name="i_gadget">gadget</param>
        /// <returns>true:UPDATE</returns>
        private bool isContinueUpdateSetting_printer(GadgetObject i_gadget) {
            // プリンタリスト明示的に　無しなの場合
            if (!i_gadget.IsMonitorPrint) {
                // Print-only form of the same test against m_monitorPrintList. It returns false
                // when the gadget does not monitor printing or has no printers.
                return false;
            }

            if (i_gadget.Printers.Count == 0) {
                return false;
            }
            else {
                if (i_gadget.IsMonitorPrint) {
                    //GadgetのプリンタリストからPrinterNameを切り出す
                    IList<string> myList = i_gadget.Printers.Select(x => x.PrinterName).ToList();

                    //プリンタ名が一致するかを判定
                    foreach (string ip in m_monitorPrintList.Keys) {
                        List<CDtPrinterInfo> printerList = m_monitorPrintList[ip] as List<CDtPrinterInfo>;

                        if (printerList != null && printerList.Count > 0) {
                            foreach (CDtPrinterInfo printerInfo in printerList) {
                                if (myList.Any(x => x.Equals(printerInfo.PrinterName, StringComparison.OrdinalIgnoreCase))) {
                                    myList.Remove(printerInfo.PrinterName);
                                    if (myList.Count == 0) {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Printer Notification Configイベントハンドラ
        /// </summary>
        /// <param name="e"></param>
        private void printerNotifyConfigEventHandler(object sender, CDtPrinterNotifyEventArgs e) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);
                // Held true for the whole notification, so Shutdown waits until the dictionaries
                // and job monitors are consistent again.
                m_isConfiguring = true;

                DtSS_PRINTER_NOTIFY_DATA printerInfo = e.printerNotifyData;
                DriverType driverType = DriverType.None;

                // Printer types 0 and 1 are handled as ordinary printers and 2 as fax. Any other
                // value leaves None, which the add, delete and change handlers ignore.
                if (1u == printerInfo.PrinterType || printerInfo.PrinterType == 0u)
                {
                    driverType = DriverType.Printer;
                }
                else if (2u == printerInfo.PrinterType) {
                    driverType = DriverType.Fax;
                }

                // isChanged records whether any dictionary was changed, and only then are the job
                // monitors rebuilt below.
                bool isChanged = false;
                List<string> addPrinters = new List<string>();

                // Added printer
                if (e.Reason == 0u) {
                    // Reason 0 is the added case per the comment above, so the new queue is traced
                    // if any gadget wants it.
                    handlePrinterAdded(printerInfo.pPrinterName, driverType, addPrinters, ref isChanged);
                }

                // Deleted printer
                else if (1u == e.Reason) {
                    // A delete notification is acted on only when the queue really no longer
                    // exists.
                    if (!CDtPrinterUtility.IsPrinterExist(printerInfo.pPrinterName)) {
                        handlePrinterDeleted(printerInfo.pPrinterName, driverType, ref isChanged);
                    }
                }

                // Changed printer
                else if (2u == e.Reason) {
                    // Both the old and the new name must be present. When they differ the queue
                    // was renamed: the old entry is torn down, the gadgets are renamed, and the
                    // new name is added. The change handler then runs for the current name in
                    // every case.
                    if (!string.IsNullOrEmpty(e.PrinterName) && !string.IsNullOrEmpty(printerInfo.pPrinterName)) {
                        if (!e.PrinterName.Equals(printerInfo.pPrinterName, StringComparison.OrdinalIgnoreCase)) {
                            handlePrinterDeleted(e.PrinterName, driverType, ref isChanged);

                            // UI上のPrinterNameを更新
                            updateGadgetPrinterName(e.PrinterName, printerInfo.pPrinterName, (DtSS_PRINTER_TYPE)printerInfo.PrinterType);

                            handlePrinterAdded(printerInfo.pPrinterName, driverType, addPrinters, ref isChanged);
                        }
                        
                        handlePrinterChanged(printerInfo.pPrinterName, driverType, addPrinters, ref isChanged);
                    }
                }

                // ジョブ更新
                if (isChanged)
                    buildJobMonitor();

                // PrinterNotifyMonitorの起動中にPrinterAddイベントが起きると、
                // 監視対象として登録されないため、ここで再度PrinterNotifyMonitorに対象を登録します。
                if (addPrinters != null && addPrinters.Count > 0) {
                    // Newly traced print and fax-send queues are registered with the notify
                    // monitor, as the comment above explains.
                    foreach (string printer in addPrinters) {
                        CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                        notifyMon.AddPrinter(printer);
                    }
                }
            }
            finally {
                m_isConfiguring = false;
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
            }
        }

        /// <summary>
        /// プリンタが増えた時の処理
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printerType">DriverType.Printer→普通のプリンタ DriverType.Fax→ファックス</param>
        /// <param name="i_isChanged">refTrue→この情報が変更された</param>
        private void handlePrinterAdded(string i_printerName, DriverType i_printerType, List<string> i_addPrinters, ref bool i_isChanged) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            // A notification without a printer name is ignored.
            if (string.IsNullOrEmpty(i_printerName)) return;

            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName, "i_printer=[{0}], i_printerType=[{1}]", i_printerName, i_printerType.ToString());

            // A fax driver is tried for both send and receive. Receive is only accepted for DesktopDevice
            // devices, which setMonitorInfo enforces.
            if (i_printerType == DriverType.Printer) {
                // setMonitorInfoIfTarget adds the printer only when some gadget lists it with this
                // role enabled.
                setMonitorInfoIfTarget(i_printerName, DtMonitorType.Print, ref m_monitorPrintList, ref i_addPrinters, ref i_isChanged);
            } else if (i_printerType == DriverType.Fax) {
                setMonitorInfoIfTarget(i_printerName, DtMonitorType.FaxSend, ref m_monitorFaxSendList, ref i_addPrinters, ref i_isChanged);
                setMonitorInfoIfTarget(i_printerName, DtMonitorType.FaxRecieve, ref m_monitorFaxRecieveList, ref i_addPrinters, ref i_isChanged);
            } else {
                // Sent monitor is not target.
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName, "i_isChanged=[{0}]", i_isChanged.ToString());
        }

        /// <summary>
        /// プリンタが減った時の処理
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printerType">DriverType.Printer→普通のプリンタ DriverType.Fax → Fax</param>
        private void handlePrinterDeleted(string i_printerName, DriverType i_printerType, ref bool i_isChanged) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName, "i_printer=[{0}], i_printerType=[{1}]", i_printerName, i_printerType.ToString());

                // Fax drivers are removed from both the fax-send and fax-receive dictionaries by
                // the fax path.
                if (i_printerType == DriverType.Printer) {
                    handlePrinterDeleted_printer(i_printerName, ref i_isChanged);
                }
                else if (i_printerType == DriverType.Fax) {
                    handlePrinterDeleted_fax(i_printerName, ref i_isChanged);
                }
                else {
                    // Sent monitor is not target.
                }
            }
            finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName, "i_isChanged=[{0}]", i_isChanged.ToString());
            }
        }

        /// <summary>
        /// Removes the named print entry from whichever IP bucket holds it. It reports the entry to
        /// the owner, removes it from the notify monitor, drops its jobs from that IP's job
        /// monitor, detaches the device status handler and disposes it. Buckets left empty are
        /// removed after the loop.
        /// </summary>
        private void handlePrinterDeleted_printer(string i_printerName, ref bool i_isChanged) {
            CDtPrinterInfo printerInfo = null;

            if (m_monitorPrintList != null && m_monitorPrintList.Count > 0) {
                List<string> deletePrinterIp = new List<string>();
                foreach (string ip in m_monitorPrintList.Keys) {
                    List<CDtPrinterInfo> printerList = m_monitorPrintList[ip] as List<CDtPrinterInfo>;

                    // Name matching is case-insensitive, as in every other lookup here.
                    printerInfo = printerList.Find(printer => printer.PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase));
                    if (printerInfo != null) {
                        //1.change state
                        if (JobStateChangedEvent != null) {
                            Action jobStateChangeNotifyAction = new Action(
                                () => {
                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                    args.EventType = DtMonitorType.Print;

                                    JobStateChangedEvent(printerInfo, args);
                                }
                                );


                            m_ownerDispatcher.Invoke(jobStateChangeNotifyAction);
                        }
                        //2.PrinterNotifyMonitor
                        CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                        notifyMon.RemovePrinter(printerInfo.PrinterName);

                        //3.ジョブモニタからジョブの削除
                        if (m_jobMonitorList != null && m_jobMonitorList.Count > 0) {
                            // The IP stored on the entry matches the bucket key it was filed
                            // under, so it selects the right job monitor.
                            if (m_jobMonitorList.ContainsKey(printerInfo.IPAddress)) m_jobMonitorList[printerInfo.IPAddress].RemoveJob(printerInfo.PrinterName, DtMonitorType.Print);
                        }

                        CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "remove printerInfo=[{0}] at {1}",
                                                            printerInfo.ToString(), MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                        //4.de printer list
                        printerList.Remove(printerInfo);

                        //5.removeHandler
                        printerInfo.DeviceStatusEvent -= new EventHandler<CDtDeviceStatusEventArgs>(printerDeviceStatusEventHandler);

                        //6.Job cache of printerInfo
                        printerInfo.Dispose();
                        printerInfo = null;

                        // Empty IP keys are only recorded here, because m_monitorPrintList is
                        // still being enumerated.
                        if (printerList.Count == 0) deletePrinterIp.Add(ip);

                        // Tells the caller that buildJobMonitor has to run.
                        i_isChanged = true;
                    }
                }

                if (deletePrinterIp.Count > 0) {
                    foreach (string ip in deletePrinterIp)
                        m_monitorPrintList.Remove(ip);
                }
            }
        }

        /// <summary>
        /// Same teardown for the fax-send list, with no device status handler to detach. Then the
        /// fax-receive list, whose entries are only removed and disposed, with no owner
        /// notification and no notify-monitor change.
        /// </summary>
        private void handlePrinterDeleted_fax(string i_printerName, ref bool i_isChanged) {
            CDtPrinterInfo printerInfo = null;

            if (m_monitorFaxSendList != null && m_monitorFaxSendList.Count > 0) {
                List<string> deletePrinterIp = new List<string>();
                foreach (string ip in m_monitorFaxSendList.Keys) {
                    List<CDtPrinterInfo> printerList = m_monitorFaxSendList[ip] as List<CDtPrinterInfo>;

                    printerInfo = printerList.Find(printer => printer.PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase));
                    if (printerInfo != null) {
                        //1.change state
                        if (JobStateChangedEvent != null) {
                            Action jobStateChangeNotifyAction = new Action(
                                () => {
                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                    args.EventType = DtMonitorType.FaxSend;

                                    JobStateChangedEvent(printerInfo, args);
                                }
                                );

                            m_ownerDispatcher.Invoke(jobStateChangeNotifyAction);
                        }

                        //2.PrinterNotifyMonitor
                        CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                        notifyMon.RemovePrinter(printerInfo.PrinterName);

                        //3.ジョブモニタからジョブの削除
                        if (m_jobMonitorList != null && m_jobMonitorList.Count > 0) {
                            if (m_jobMonitorList.ContainsKey(printerInfo.IPAddress)) m_jobMonitorList[printerInfo.IPAddress].RemoveJob(printerInfo.PrinterName, DtMonitorType.FaxSend);
                        }

                        CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "remove printerInfo=[{0}] at {1}",
                                                            printerInfo.ToString(), MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                        //4.de printer list
                        printerList.Remove(printerInfo);

                        //5.Job cache of printerInfo
                        printerInfo.Dispose();
                        printerInfo = null;

                        if (printerList.Count == 0) deletePrinterIp.Add(ip);

                        i_isChanged = true;
                    }
                }

                if (deletePrinterIp.Count > 0) {
                    foreach (string ip in deletePrinterIp)
                        m_monitorFaxSendList.Remove(ip);
                }
            }

            // Cleared so the fax-receive search starts with no leftover entry.
            printerInfo = null;
            if (m_monitorFaxRecieveList != null && m_monitorFaxRecieveList.Count > 0) {
                List<string> deletePrinterIp = new List<string>();
                foreach (string ip in m_monitorFaxRecieveList.Keys) {
                    List<CDtPrinterInfo> printerList = m_monitorFaxRecieveList[ip] as List<CDtPrinterInfo>;

                    printerInfo = printerList.Find(printer => printer.PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase));
                    if (printerInfo != null) {
                        // A fax-receive removal also counts as a change, so buildJobMonitor can
                        // drop the receive role.
                        i_isChanged = true;

                        CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "remove printerInfo=[{0}] at {1}",
                                                            printerInfo.ToString(), MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                        //1.de printer list
                        printerList.Remove(printerInfo);

                        //2.Job cache of printerInfo
                        printerInfo.Dispose();
                        printerInfo = null;

                        if (printerList.Count == 0) deletePrinterIp.Add(ip);
                    }
                }

                if (deletePrinterIp.Count > 0) {
                    foreach (string ip in deletePrinterIp)
                        m_monitorFaxRecieveList.Remove(ip);
                }
            }
        }

        /// <summary>
        /// Reapplies a changed queue for each role its driver type maps to. updateMonitorInfo
        /// replaces entries whose port changed and adds untraced ones that a gadget wants.
        /// </summary>
        private void handlePrinterChanged(string i_printerName, DriverType i_printerType, List<string> i_addPrinters, ref bool i_isChanged) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName, "i_printer=[{0}], i_printerType=[{1}]", i_printerName, i_printerType.ToString());

                if (i_printerType == DriverType.Printer) {
                    updateMonitorInfo(i_printerName, DtMonitorType.Print, ref m_monitorPrintList, ref i_addPrinters, ref i_isChanged);
                }
                else if (i_printerType == DriverType.Fax) {
                    updateMonitorInfo(i_printerName, DtMonitorType.FaxSend, ref m_monitorFaxSendList, ref i_addPrinters, ref i_isChanged);
                    updateMonitorInfo(i_printerName, DtMonitorType.FaxRecieve, ref m_monitorFaxRecieveList, ref i_addPrinters, ref i_isChanged);
                } else {
                    // 上記以外はトレースの対象ではありません
                }
            }
            finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName, "i_isChanged=[{0}]", i_isChanged.ToString());
            }
        }

        /// <summary>
        /// save printer configration.
        /// </summary>
        /// <param name="i_monitorType"></param>
        /// <param name="i_monitorList"></param>
        private void checkMonitorSetupInfo(DtMonitorType i_monitorType, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, ref bool i_isChanged) {
            // Finds entries of one type whose current port data no longer matches what was stored,
            // and deletes them through handlePrinterDeleted. Re-adding is left to the rebuild in
            // UpdateMonitorSetupInfo.
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_monitorType=[{0}]", i_monitorType.ToString());

                List<string> resetPrinters = new List<string>();

                if (i_monitorList != null && i_monitorList.Count > 0) {
                    // _reset only collects names; deletion waits until its enumeration of the
                    // dictionary has finished.
                    checkMonitorSetupInfo_reset(i_monitorType, ref i_monitorList, ref resetPrinters, logMethodName);
                }

                if (resetPrinters.Count > 0) {
                    foreach (string printerName in resetPrinters) {
                        DriverType driverType = DriverType.None;
                        // The monitor type is mapped back to the driver type handlePrinterDeleted
                        // expects. Both fax types map to Fax, so a reset fax printer is removed
                        // from both fax dictionaries.
                        if (i_monitorType == DtMonitorType.Print) driverType = DriverType.Printer;
                        else if (i_monitorType == DtMonitorType.FaxSend || i_monitorType == DtMonitorType.FaxRecieve) driverType = DriverType.Fax;

                        // Deletions run after _reset has finished enumerating, because they change
                        // the same dictionary.
                        handlePrinterDeleted(printerName, driverType, ref i_isChanged);
                    }
                }
            }
            finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName, "i_isChanged=[{0}]", i_isChanged.ToString());
            }
        }

        /// <summary>
        /// For each stored entry the port is queried again. The entry is marked for reset when the
        /// query fails, the IP differs case-insensitively, the port value is empty or maps to
        /// another model, or, for print and fax send, the transfer flag differs. Entries not marked
        /// only get their SNMP community name and device index refreshed in place.
        /// </summary>
        private void checkMonitorSetupInfo_reset(DtMonitorType i_monitorType, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, ref List<string> i_resetPrinters, string i_logMethodName) {
            foreach (string ip in i_monitorList.Keys) {
                IList<CDtPrinterInfo> printerList = i_monitorList[ip];

                foreach (CDtPrinterInfo printerInfo in printerList) {
                    string currentIpAddress = null;
                    string currentRemotePort = null;
                    Int32 currentIsNotifyTransfered = 0;
                    
                    string snmpCommunityName = null;

                    int snmpDeviceIndex = 0;

                    bool success = CDtTracerUtility.GetPrinterInfo(CDtMonitorConstants.PRINTER_INFO_MODE, printerInfo.PrinterName, ref currentIpAddress, ref currentRemotePort, ref currentIsNotifyTransfered, ref snmpCommunityName, ref snmpDeviceIndex);
                    
                    // Returning here leaves the reset list partly filled; the caller's deletions
                    // also return early during shutdown.
                    if (isShuttingDown(i_logMethodName)) {
                        return;
                    }

                    bool isReset = false;
                    if (!success || string.IsNullOrEmpty(currentIpAddress)) {
                        isReset = true;
                    }
                    else {
                        // A changed IP means the entry sits under the wrong key, so it must be
                        // rebuilt rather than edited.
                        if (!currentIpAddress.Equals(printerInfo.IPAddress, StringComparison.OrdinalIgnoreCase)) {
                            isReset = true;
                        }
                    }

                    //device model
                    if (string.IsNullOrEmpty(currentRemotePort)) {
                        isReset = true;
                    }
                    else {
                        DtDeviceModel currentDeviceModel = DtDeviceModel.OtherDevice;
                        if (currentRemotePort == CDtMonitorConstants.DEVICE_MODEL_DESKTOP) currentDeviceModel = DtDeviceModel.DesktopDevice;
                        else if (currentRemotePort == CDtMonitorConstants.DEVICE_MODEL_STANDARD_MIB) currentDeviceModel = DtDeviceModel.StandardMIBDevice;

                        if (currentDeviceModel != printerInfo.DeviceModel) {
                            isReset = true;
                        }
                    }

                    //notify transfered
                    if (i_monitorType == DtMonitorType.FaxSend || i_monitorType == DtMonitorType.Print) {
                        // Same mapping as setMonitorInfo: 0 gives true.
                        bool currentIsNotifyTransfered1 = currentIsNotifyTransfered == 0 ? true : false;

                        if (currentIsNotifyTransfered1 != printerInfo.IsNotifyTransfered) {
                            isReset = true;
                        }
                    }

                    if (isReset) {
                        CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "Reset Printer: printerInfo=[{0}]",
                            printerInfo.ToString());
                        i_resetPrinters.Add(printerInfo.PrinterName);
                    }
                    else {
                        // community name
                        if (string.IsNullOrEmpty(snmpCommunityName)) {
                            // An empty current name replaces a stored non-empty one.
                            if (!string.IsNullOrEmpty(printerInfo.SNMPCommunityName)) {
                                printerInfo.SNMPCommunityName = snmpCommunityName;
                            }
                        }
                        else {
                            // This Equals is ordinal and case-sensitive, so a change only in case
                            // also updates the stored name.
                            if (!snmpCommunityName.Equals(printerInfo.SNMPCommunityName)) {
                                printerInfo.SNMPCommunityName = snmpCommunityName;
                            }
                        }

                        //device index
                        if (snmpDeviceIndex != printerInfo.SNMPDeviceIndex) {
                            printerInfo.SNMPDeviceIndex = snmpDeviceIndex;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a printer for one role only if some gadget lists it case-insensitively with that
        /// role enabled and no IP bucket holds it yet. A successful add sets i_isChanged, and print
        /// and fax-send names are also queued for notify-monitor registration. The check repeats
        /// for each matching gadget, but after the first add the later ones find the printer
        /// already present.
        /// </summary>
        private void setMonitorInfoIfTarget(string i_printerName, DtMonitorType i_monitorType, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, ref List<string> i_addPrinters, ref bool i_isChanged) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName, "i_printer=[{0}], i_monitorType=[{1}]", i_printerName, i_monitorType.ToString());

            #region UI改良（より良いタイミング）

            foreach (var gadget in m_gadgetManager.GadgetList) {
                if (gadget.PrinterList.Count > 0) {
                    if (gadget.PrinterList.Any(x => x.PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase))) {
                        if ((i_monitorType == DtMonitorType.Print && gadget.IsMonitorPrint)
                            || (i_monitorType == DtMonitorType.FaxSend && gadget.IsMonitorFaxSend)
                            || (i_monitorType == DtMonitorType.FaxRecieve && gadget.IsMonitorFaxRecieve)) {
                            //ここから下を見て、どの監視対象かを確認して、『監視対象Gadget数量がなし』から
                            //『監視対象Gadget数量があり』に変更されたかを判定する
                            CDtPrinterInfo printerInfo = null;

                            if (i_monitorList != null && i_monitorList.Count > 0) {
                                foreach (string ip in i_monitorList.Keys) {
                                    List<CDtPrinterInfo> printerList4Ip = i_monitorList[ip] as List<CDtPrinterInfo>;
                                    printerInfo = printerList4Ip.Find(printer => printer.PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase));

                                    if (printerInfo != null) {
                                        break;
                                    }
                                }
                            }

                            if (printerInfo == null) {
                                // 以降の監視対象設定を進めます
                                if (setMonitorInfo(i_printerName, ref i_monitorList, i_monitorType)) {
                                    i_isChanged = true;
                                    if (i_monitorType == DtMonitorType.Print || i_monitorType == DtMonitorType.FaxSend)
                                        i_addPrinters.Add(i_printerName);
                                }
                            }
                        }
                    }
                }
            }

            #endregion UI改良（より良いタイミング）

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        private void updateMonitorInfo(string i_printerName, DtMonitorType i_monitorType, ref Dictionary<string, IList<CDtPrinterInfo>> i_monitorList, ref List<string> i_addPrinters, ref bool i_isChanged) {
            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            if (isShuttingDown(logMethodName)) {
                return;
            }

            // A notification without a name is ignored.
            if (string.IsNullOrEmpty(i_printerName)) return;

            try {
                CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName, "i_printer=[{0}], i_monitorType=[{1}]", i_printerName, i_monitorType.ToString());

                // ポート名を取得
                string newPortName = CDtTracerUtility.GetPortName(i_printerName);

                bool isFind = false;
                bool isOldPortNameChanged = false;
                List<string> deletePrinterIp = new List<string>();

                CDtPrinterInfo printerInfo = null;

                // PortNameが変更されていないかのチェック
                if (i_monitorList != null && i_monitorList.Count > 0) {
                    foreach (string ip in i_monitorList.Keys) {
                        List<CDtPrinterInfo> printerInfo4IpList = i_monitorList[ip] as List<CDtPrinterInfo>;
                        printerInfo = printerInfo4IpList.Find(printer => printer.PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase));

                        if (printerInfo != null) {
                            isFind = true;
                            // An entry with no stored port name is never replaced here.
                            if (!string.IsNullOrEmpty(printerInfo.PortName)) {
                                if (!printerInfo.PortName.Equals(newPortName, StringComparison.OrdinalIgnoreCase)) {
                                    if (i_monitorType == DtMonitorType.Print || i_monitorType == DtMonitorType.FaxSend) {
                                        //1.change state
                                        if (JobStateChangedEvent != null) {
                                            Action jobStateChangeNotifyAction = new Action(
                                                () => {
                                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                                    args.EventType = i_monitorType;

                                                    JobStateChangedEvent(printerInfo, args);
                                                }
                                            );

                                            m_ownerDispatcher.Invoke(jobStateChangeNotifyAction);
                                        }

                                        //2.PrinterNotifyMonitor
                                        CDtPrinterNotifyMonitor notifyMon = CDtPrinterNotifyMonitor.GetInstance();
                                        notifyMon.RemovePrinter(printerInfo.PrinterName);

                                        //3.UI Holder状態の変更
                                        if (i_monitorType == DtMonitorType.Print)
                                            printerInfo.DeviceStatusEvent -= new EventHandler<CDtDeviceStatusEventArgs>(printerDeviceStatusEventHandler);
                                    }

                                    //4.printer list 内のデータを削除
                                    CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "remove printerInfo=[{0}] at {1}",
                                                                        printerInfo.ToString(), MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                                    printerInfo4IpList.Remove(printerInfo);

                                    //5.Job cache of printerInfo
                                    printerInfo.Dispose();
                                    printerInfo = null;

                                    if (printerInfo4IpList.Count == 0) deletePrinterIp.Add(ip);

                                    // Once the old entry is gone, the rest of the method must
                                    // recreate it.
                                    isOldPortNameChanged = true;
                                }
                            }
                        }
                    }
                }

                // The entry is recreated from a fresh port query. An IP bucket emptied by the
                // teardown is removed only when the recreate fails.
                if (isOldPortNameChanged) {
                    // printerInfoは上記foreachループでNullとなっている為、最新の情報を設定します
                    if (setMonitorInfo(i_printerName, ref i_monitorList, i_monitorType)) {
                        i_addPrinters.Add(i_printerName);
                    }
                    else {
                        if (deletePrinterIp.Count > 0) {
                            foreach (string ip in deletePrinterIp)
                                i_monitorList.Remove(ip);
                        }
                    }

                    // Marked changed even when recreating failed, because the old entry has
                    // already been removed.
                    i_isChanged = true;
                }

                // A printer found in no bucket is handled like a newly added queue.
                if (!isFind) {
                    setMonitorInfoIfTarget(i_printerName, i_monitorType, ref i_monitorList, ref i_addPrinters, ref i_isChanged);
                }
            }
            finally {
                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
            }
        }

        private void updateGadgetPrinterName(string i_oldName, string i_newName, DtSS_PRINTER_TYPE i_printerType) {
            CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_oldName:[{0}] => i_newName:[{1}] (i_printerType:[{2}])", i_oldName, i_newName, i_printerType.ToString());

            // Normal and unknown types rename printer entries in the gadgets, and the fax type
            // renames fax entries. Config-change-only notifications leave the gadgets untouched.
            if (DtSS_PRINTER_TYPE.SSPRINTER_TYPE_NORMAL == i_printerType || DtSS_PRINTER_TYPE.SSPRINTER_TYPE_UNKNOWN == i_printerType) {
                m_gadgetManager.UpdatePrinterName(i_oldName, i_newName, DriverType.Printer);
            } else if (DtSS_PRINTER_TYPE.SSPRINTER_TYPE_FAX == i_printerType) {
                m_gadgetManager.UpdatePrinterName(i_oldName, i_newName, DriverType.Fax);
            } else if (DtSS_PRINTER_TYPE.SSPRINTER_TYPE_CONFIG_CHANGE_ONLY == i_printerType) {
                // キュー及びキュー一覧に変更が発生しましたが、
                // その他は手送りされたWindowsプリントスプーラからの変更通知です。
                //  という理由により、このタイプは本コンポーネント側では無視を行います。
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Printer Notification Jobイベントハンドラ
        /// </summary>
        /// <param name="e"></param>
        private void printerNotifyJobEventHandler(object sender, CDtPrinterNotifyEventArgs e) {
            CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The same job notification is offered to the print and fax-send dictionaries; each
            // pass acts only where that queue name is traced.
            string printerName = e.PrinterName;
            DtSS_JOB_NOTIFY_DATA jobNotifyData = e.JobNotifyData;

            handlePrinterNotifyJob(printerName, jobNotifyData, DtMonitorType.Print);
            handlePrinterNotifyJob(printerName, jobNotifyData, DtMonitorType.FaxSend);

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        private void handlePrinterNotifyJob(string i_printer, DtSS_JOB_NOTIFY_DATA i_notifyData, DtMonitorType i_monitorType) {
            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;

            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            // Only print and fax send are handled; any other type returns straight away.
            Dictionary<string, IList<CDtPrinterInfo>> monitorList = null;
            if (i_monitorType == DtMonitorType.Print)
                monitorList = m_monitorPrintList;
            else if (i_monitorType == DtMonitorType.FaxSend)
                monitorList = m_monitorFaxSendList;
            else
                return;

            if (monitorList != null && monitorList.Count > 0) {
                foreach (string ip in monitorList.Keys) {
                    IList<CDtPrinterInfo> printerList = monitorList[ip];

                    if (printerList != null && printerList.Count > 0) {
                        foreach (CDtPrinterInfo printerInfo in printerList) {
                            if (i_printer.Equals(printerInfo.PrinterName, StringComparison.OrdinalIgnoreCase)) {
                                #region オブジェクトの生成

                                // A new job object is built from the spooler data each time.
                                // Whether it repeats a known job is decided later by IsNotifiedJob
                                // and the printer's own AddJob.
                                CDtJobInfoBase jobInfo = null;
                                if (i_monitorType == DtMonitorType.Print) {
                                    jobInfo = new CDtPrintJobInfo();
                                } else if (i_monitorType == DtMonitorType.FaxSend) {
                                    jobInfo = new CDtFaxSendJobInfo();
                                }

                                #endregion オブジェクトの生成

                                jobInfo.PrinterName = i_printer;
                                jobInfo.JobName = i_notifyData.pJobName;
                                jobInfo.WindowsJobID = (int)i_notifyData.dwJobID;
                                jobInfo.MachineName = i_notifyData.pMachineName;
                                jobInfo.PrintClient = i_notifyData.pMachineName;
                                jobInfo.JobOwner = i_notifyData.pUserName;
                                jobInfo.JobSubmittedTime = CDtPrinterNotifyMonitor.ToDateTime(i_notifyData.Submitted);

                                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: ::: jobInfo=[{1}]", logMethodName, jobInfo.ToFullString());

                                // 新方式のプリンタの場合には、MachineName,PrintClientの値は、
                                // Win7にてサーバー名が取得できないため、クライアントホスト名として、
                                // 取得した値をセットしなおします。
                                if (printerInfo.IsNetworkPrinter && m_isLaterVista) {
                                    // For a network printer on Vista or later the job is
                                    // attributed to this machine and processed only when status
                                    // bit 16384 is set. Otherwise it is processed only when the
                                    // reported machine name resolves to this computer.
                                    jobInfo.MachineName = m_machineName;
                                    jobInfo.PrintClient = m_machineName;

                                    if ((i_notifyData.dwStatus & 16384u) == 16384u) {
                                        handlePrinterNotifyJobCore(printerInfo, ip, i_notifyData, jobInfo);
                                    }
                                } else {
                                    if (isCurrentMachine(jobInfo.MachineName)) {
                                        handlePrinterNotifyJobCore(printerInfo, ip, i_notifyData, jobInfo);
                                    }
                                }

                                // Runs for every matching entry, even when the job was filtered
                                // out. Completed jobs are reported and removed first, so the state
                                // broadcast that follows no longer contains them.
                                notifyComplete();
                                notifyJobState();
                            }
                        }
                    }
                }
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        private void handlePrinterNotifyJobCore(CDtPrinterInfo i_printer, string i_ipAddress, DtSS_JOB_NOTIFY_DATA i_notifyData, CDtJobInfoBase i_jobInfo) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtMonitorConstants.Logger.LogFunctionStart(logMethodName);

            // Jobs the printer has already reported are ignored, which keeps repeated spooler
            // notifications from reviving a finished job.
            if (i_printer.IsNotifiedJob(i_jobInfo)) {
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "Already Notified. i_jobInfo=[{0}]", i_jobInfo);
            }
            else {
                // On printers flagged IsNotifyTransfered, the spooler transfer itself counts as
                // the end of the job.
                if (i_printer.IsNotifyTransfered) i_jobInfo.TransferComplete = true;

                // Status bit 128 or 4096 marks the job as sent. With TransferComplete it becomes
                // Completed at once and is dropped from the job monitor; otherwise it stays
                // Executing and is handed to the job monitor, which traces its result.
                if ((i_notifyData.dwStatus & 128u) == 128u ||
                        (i_notifyData.dwStatus & 4096u) == 4096u) {
                    //この状態になったらジョブ完了みなしていい
                    i_jobInfo.IsSent = true;

                    //転送完了フラグ
                    if (i_jobInfo.TransferComplete) {
                        i_jobInfo.JobState = DtJobState.Completed;
                        i_jobInfo.JobCompleteState = DtJobCompleteState.TransferEnd;
                        i_jobInfo.JobCompleteTime = DateTime.Now;
                        CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: setTransferComplete ::: jobInfo=[{1}]",
                                                     logMethodName, i_jobInfo.ToFullString());
                    }
                    else {
                        // ジョブが完了する可能性があるため、ジョブモニタへ登録
                        i_jobInfo.JobState = DtJobState.Executing;
                    }

                    i_printer.AddJob(i_jobInfo);

                    if (m_jobMonitorList.ContainsKey(i_ipAddress)) {
                        CDtJobMonitor jobMonitor = m_jobMonitorList[i_ipAddress];

                        if (i_jobInfo.TransferComplete) {
                            jobMonitor.RemoveJob(i_jobInfo);
                        } else {
                            jobMonitor.AddJob(i_jobInfo);
                        }
                    }
                }
                // 通知済みジョブリストへ登録し、
                // ジョブリストとジョブモニタからジョブ情報を削除する
                else if ((i_notifyData.dwStatus & 256u) == 256u) {
                    // Bit 256 without 128 or 4096: the job is recorded as notified and removed
                    // from both the printer and the job monitor, so no completion is ever reported
                    // for it.
                    i_printer.AddNotifiedJob(i_jobInfo);
                    i_printer.RemoveJob(i_jobInfo);

                    if (m_jobMonitorList.ContainsKey(i_ipAddress)) {
                        CDtJobMonitor jobMonitor = m_jobMonitorList[i_ipAddress];
                        jobMonitor.RemoveJob(i_jobInfo);
                    }
                }
                else {
                    // Any other status is treated as a job not yet sent and is tracked as
                    // UnSubmitted, both on the printer and in the job monitor.
                    i_jobInfo.JobState = DtJobState.UnSubmitted;
                    i_jobInfo.IsSent = false;
                    i_printer.AddJob(i_jobInfo);

                    if (m_jobMonitorList.ContainsKey(i_ipAddress)) {
                        CDtJobMonitor jobMonitor = m_jobMonitorList[i_ipAddress];
                        jobMonitor.AddJob(i_jobInfo);
                    }
                }

                CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
            }
        }

        /// <summary>
        ///  get IP address and host name.
        /// </summary>
        private void setHostNameAndAddress() {
            // Adds this host's DNS name and its non-loopback addresses to the caches, skipping
            // duplicates. A resolver exception is logged and leaves the caches as they were.
            string hostName = null;
            try {
                hostName = Dns.GetHostName();
                if (!string.IsNullOrEmpty(hostName)) {
                    if (!m_clientHostNames.Contains(hostName)) {
                        m_clientHostNames.Add(hostName);
                        CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "setHostNameAndAddress hostName=[{0}]", hostName);
                    }

                    foreach (IPAddress ipAddress in Dns.GetHostAddresses(hostName)) {
                        if (!IPAddress.IsLoopback(ipAddress)) {
                            if (!m_clientAddresses.Contains(ipAddress.ToString())) {
                                m_clientAddresses.Add(ipAddress.ToString());
                                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "setHostNameAndAddress ipAddress=[{0}]", ipAddress.ToString());
                            }
                        }
                    }
                }
                else {
                    CDtMonitorConstants.Logger.LogError("setHostNameAndAddress hostName is null.");
                }
            }
            catch (Exception ex) {
                CDtMonitorConstants.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// check machine name.
        /// </summary>
        /// <param name="i_serverName">machine name.</param>
        /// <returns>true: current machine,false: other machine</returns>
        private bool isCurrentMachine(string i_serverName) {
            // Matches i_serverName case-insensitively against the machine name, then the cached
            // host names, then the cached address strings, and stops at the first hit. Example: a
            // job reported under the DNS host name rather than the machine name is matched at the
            // second step.
            bool result = false;

            try {
                // A null i_serverName gives false here, because Equals with a comparison type
                // accepts null.
                if (m_machineName.Equals(i_serverName, StringComparison.OrdinalIgnoreCase)) {
                    result = true;
                }

                // get host names and ip addresses if not yet acquired
                if (m_clientHostNames.Count == 0 || m_clientAddresses.Count == 0) {
                    setHostNameAndAddress();
                }

                if (!result)
                    if (m_clientHostNames.Count > 0) {
                        foreach (string hostName in m_clientHostNames) {
                            if (hostName.Equals(i_serverName, StringComparison.OrdinalIgnoreCase)) {
                                result = true;
                                break;
                            }
                        }
                    }

                if (!result)
                    if (m_clientAddresses.Count > 0) {
                        foreach (string ipAddress in m_clientAddresses) {
                            if (ipAddress.Equals(i_serverName, StringComparison.OrdinalIgnoreCase)) {
                                result = true;
                                break;
                            }
                        }
                    }
            }
            finally {
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "isCurrentMachine({0})=[{1}]", i_serverName, result.ToString());
            }

            return result;
        }

        private void faxHistoryImportEventHandler(object sender, CDtImportEventArgs e) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            bool isChanged = false;

            // Imported fax jobs are attached to the first fax-send entry whose name matches. Jobs
            // without a tracking ID are skipped, and each other job is reset to UnSubmitted and
            // unsent before matching.
            if (e != null) {
                if (e.Jobs != null && e.Jobs.Count > 0) {
                    Dictionary<string, IList<CDtPrinterInfo>> monitorList = null;
                    monitorList = m_monitorFaxSendList;

                    if (monitorList != null && monitorList.Count > 0) {
                        // The foreach casts every imported job to CDtFaxSendJobInfo.
                        foreach (CDtFaxSendJobInfo jobInfo in e.Jobs) {
                            if (string.IsNullOrEmpty(jobInfo.TrackingID)) continue;

                            jobInfo.IsSent = false;
                            jobInfo.JobState = DtJobState.UnSubmitted;
                            bool isFind = false;

                            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: ::: jobInfo=[{1}]", logMethodName, jobInfo.ToFullString());

                            foreach (string ip in monitorList.Keys) {
                                IList<CDtPrinterInfo> printerList = monitorList[ip];

                                if (printerList != null && printerList.Count > 0) {
                                    foreach (CDtPrinterInfo printerInfo in printerList) {
                                        if (!string.IsNullOrEmpty(jobInfo.PrinterName) && jobInfo.PrinterName.Equals(printerInfo.PrinterName, StringComparison.OrdinalIgnoreCase)) {
                                            isFind = true;

                                            // A job the printer has already reported ends the
                                            // search for that job without adding it.
                                            if (printerInfo.IsNotifiedJob(jobInfo)) {
                                                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "Already Notified.", jobInfo);
                                                break;
                                            }

                                            // Printers flagged IsNotifyTransfered do not take
                                            // imported jobs, but the name match still ends the
                                            // search.
                                            if (!printerInfo.IsNotifyTransfered) {
                                                printerInfo.AddJob(jobInfo);
                                                if (m_jobMonitorList.ContainsKey(ip)) {
                                                    CDtJobMonitor jobMonitor = m_jobMonitorList[ip];
                                                    jobMonitor.AddJob(jobInfo);
                                                }

                                                isChanged = true;
                                            }
                                        }

                                        // Both loops stop once the job has found its printer.
                                        if (isFind) break;
                                    }
                                }

                                if (isFind) break;
                            }
                        }
                    }
                }
            }

            // Listeners are notified only when at least one job was added.
            if (isChanged) {
                notifyComplete();    //通知終了判定
                notifyJobState();
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        /// <summary>
        /// printJobStatusイベントハンドラ
        /// </summary>
        /// <param name="e"></param>
        private void printJobStatusEventHandler(object sender, CDtJobStatusEventArgs e) {
            CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The sender is the job monitor of one IP, and its address selects the bucket whose
            // printers receive the reported jobs.
            CDtJobMonitor jobMonitor = (sender as CDtJobMonitor);
            string ipAddress = jobMonitor.IpAddress;

            if (m_monitorPrintList != null && m_monitorPrintList.Count > 0) {
                if (m_monitorPrintList.ContainsKey(ipAddress)) {
                    IList<CDtPrinterInfo> printerList = m_monitorPrintList[ipAddress];

                    // Each reported job is added to every printer in that bucket with a matching
                    // name, unless that printer has already reported it.
                    foreach (CDtJobInfoBase job in e.Jobs) {
                        //追加
                        foreach (CDtPrinterInfo printer in printerList) {
                            if (job.PrinterName.Equals(printer.PrinterName, StringComparison.OrdinalIgnoreCase)) {
                                if (!printer.IsNotifiedJob(job)) {
                                    printer.AddJob(job);
                                }
                            }
                        }
                    }
                }
            }

            // Completion is evaluated before the state broadcast, so listeners receive lists
            // without the jobs just completed.
            notifyComplete();
            notifyJobState();

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// faxSendJobStatusイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void faxSendJobStatusEventHandler(object sender, CDtJobStatusEventArgs e) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            // Same flow as printJobStatusEventHandler, applied to the fax-send bucket of the
            // reporting IP.
            CDtJobMonitor jobMonitor = (sender as CDtJobMonitor);
            string ipAddress = jobMonitor.IpAddress;

            //受信したジョブの追加
            if (m_monitorFaxSendList != null && m_monitorFaxSendList.Count > 0) {
                if (m_monitorFaxSendList.ContainsKey(ipAddress)) {
                    IList<CDtPrinterInfo> printerList = m_monitorFaxSendList[ipAddress];

                    foreach (CDtJobInfoBase job in e.Jobs) {
                        foreach (CDtPrinterInfo printer in printerList) {
                            if (job.PrinterName.Equals(printer.PrinterName, StringComparison.OrdinalIgnoreCase)) {
                                if (!printer.IsNotifiedJob(job)) {
                                    printer.AddJob(job);
                                }
                            }
                        }

                        #region Log

                        if (job.JobType == DtJobType.Fax) {
                            CDtFaxSendJobInfo faxJob = job as CDtFaxSendJobInfo;
                            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: faxJob ::: jobInfo=[{1}]",
                                                logMethodName, faxJob.ToFullString());

                            if (faxJob.FaxCommStateList != null && faxJob.FaxCommStateList.Count > 0) {
                                foreach (CDtFaxCommInfo commInfo in faxJob.FaxCommStateList)
                                    CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "commInfo=[{0}]", commInfo);
                            }
                            else
                                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "FaxCommStateList is null.");

                            // A held fax job that already has communication results is dropped
                            // from the job monitor; notifyComplete_faxHeld then completes it on
                            // the printer.
                            if (faxJob.IsHeld && faxJob.FaxCommStateList != null && faxJob.FaxCommStateList.Count > 0) {
                                jobMonitor.RemoveJob(job);
                            }
                        }
                        else {
                            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: ::: jobInfo=[{1}]",
                                                logMethodName, job.ToFullString());
                        }
                    }
                }

                #endregion Log
            }

            notifyComplete();    //通知終了判定
            notifyJobState();

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        /// <summary>
        /// Runs after each job update, print first and then fax send. Each printer's finished jobs
        /// are reported with JobCompletedEvent and moved to its notified set, so they are not
        /// reported twice.
        /// </summary>
        private void notifyComplete() {
            // get method name to print
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            if (m_monitorPrintList != null && m_monitorPrintList.Count > 0)
                notifyComplete_print(logMethodName);

            if (m_monitorFaxSendList != null && m_monitorFaxSendList.Count > 0)
                notifyComplete_fax(logMethodName);

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        private void notifyComplete_print(string i_logMethodName) {

            foreach (string ip in m_monitorPrintList.Keys) {
                List<CDtPrinterInfo> printerList = m_monitorPrintList[ip] as List<CDtPrinterInfo>;

                foreach (CDtPrinterInfo printer in printerList) {
                    // Jobs in Store, Form or PPAStore execution mode are not traced. They are
                    // marked notified and removed without any event.
                    List<CDtJobInfoBase> clrJobs = printer.JobList.FindAll(job => job.ExecutionMode == DtExecutionMode.Store || job.ExecutionMode == DtExecutionMode.Form || job.ExecutionMode == DtExecutionMode.PPAStore);
                    if (clrJobs != null && clrJobs.Count > 0) {
                        foreach (CDtJobInfoBase job in clrJobs) {
                            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: Not Supported (BOX or Form or PPAStore) Job ::: jobInfo=[{1}]",
                                                    i_logMethodName, job.ToFullString());
                            printer.AddNotifiedJob(job);
                            printer.RemoveJob(job);
                        }
                    }

                    // A job counts as complete when its state is Completed, Unknown with IsSent,
                    // or NoResult.
                    List<CDtJobInfoBase> completeJobs = printer.JobList.FindAll(
                            job => job.JobState == DtJobState.Completed || (job.JobState == DtJobState.Unknown && job.IsSent) || job.JobState == DtJobState.NoResult);
                    // 完了ジョブ、または、アプリケーションの再起動により
                    // 印刷中に通知された情報を登録したものの、トレースに登場しなかったジョブとして存在するジョブ
                    if (completeJobs != null && completeJobs.Count > 0) {
                        //完了通知
                        if (JobCompletedEvent != null) {
                            // The event receives a copy of the completed list, so the removals
                            // that follow do not change what listeners got.
                            Action notifyJobCompleteAction = new Action(
                                () => {
                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                    args.EventType = DtMonitorType.Print;
                                    args.SetJobs(new List<CDtJobInfoBase>(completeJobs));

                                    JobCompletedEvent(printer, args);
                                }
                            );

                            m_ownerDispatcher.Invoke(notifyJobCompleteAction);
                        }

                        // Removal happens after the synchronous event, so listeners still see the
                        // jobs on the printer while handling it.
                        foreach (CDtJobInfoBase job in completeJobs) {
                            printer.AddNotifiedJob(job);
                            printer.RemoveJob(job);
                        }
                    }

                    // Jobs that are Unknown and not sent are discarded without any notification.
                    // Those with IsSent were already handled by the completion step above.
                    List<CDtJobInfoBase> deleteJobs = printer.JobList.FindAll(job => job.JobState == DtJobState.Unknown && !job.IsSent);
                    if (deleteJobs != null && deleteJobs.Count > 0) {
                        foreach (CDtJobInfoBase job in deleteJobs) {
                            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: Dispose Job ::: jobInfo=[{1}]",
                                                    i_logMethodName, job.ToFullString());
                            printer.AddNotifiedJob(job);
                            printer.RemoveJob(job);
                        }
                    }
                }
            }
        }

        private void notifyComplete_fax(string i_logMethodName) {

            foreach (string ip in m_monitorFaxSendList.Keys) {
                List<CDtPrinterInfo> printerList = m_monitorFaxSendList[ip] as List<CDtPrinterInfo>;

                foreach (CDtPrinterInfo printer in printerList) {
                    // Same completion rule as for print: Completed, Unknown with IsSent, or
                    // NoResult.
                    List<CDtJobInfoBase> completeJobs = printer.JobList.FindAll(
                            job => job.JobState == DtJobState.Completed || (job.JobState == DtJobState.Unknown && job.IsSent) || job.JobState == DtJobState.NoResult);
                    // プリンタドライバからの送信指示後にバインドタスクがWindowsプリントスプーラへ
                    // 転送を行い完了したものの、ネットワーク環境にて送信不可な状態にて
                    // Fax送信トレースに登場しないジョブとして存在する場合には、
                    // 「印刷中」かつ「IsSent:true」のジョブ

                    // また、アプリケーションの再起動により
                    // 印刷中に通知された情報を登録したものの、トレースに登場しなかったジョブも同様に以下に含まれる
                    if (completeJobs != null && completeJobs.Count > 0) {
                        //完了通知
                        if (JobCompletedEvent != null) {
                            Action notifyJobCompleteAction = new Action(
                                () => {
                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                    args.EventType = DtMonitorType.FaxSend;
                                    args.SetJobs(new List<CDtJobInfoBase>(completeJobs));

                                    JobCompletedEvent(printer, args);
                                }
                            );

                            m_ownerDispatcher.Invoke(notifyJobCompleteAction);
                        }

                        foreach (CDtJobInfoBase job in completeJobs) {
                            printer.AddNotifiedJob(job);
                            printer.RemoveJob(job);
                        }
                    }

                    // Bach送信、Direct送信のどちらも送信前にIPPJobStateのDestinationまでは到達しなくては
                    // ならないので、「印刷中」かつ「IsSent:false」の場合には、無い状態になった（あり得ない場合も含む）ので
                    // 破棄します。
                    // (DtJobState.Unknown is what the trace sets when the job never appeared in it;
                    // it does not mean the job was sent.)
                    List<CDtJobInfoBase> deleteJobs = printer.JobList.FindAll(job => job.JobState == DtJobState.Unknown && !job.IsSent);
                    if (deleteJobs != null && deleteJobs.Count > 0) {
                        foreach (CDtJobInfoBase job in deleteJobs) {
                            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: Dispose Job ::: jobInfo=[{1}]",
                                                    i_logMethodName, job.ToFullString());
                            printer.AddNotifiedJob(job);
                            printer.RemoveJob(job);
                        }
                    }

                    // IsHeldのジョブで既に通信済みだったものを完了判定
                    notifyComplete_faxHeld(printer, i_logMethodName);
                }
            }
        }

        //IsHeldのジョブで既に通信済みだったものを完了判定
        private void notifyComplete_faxHeld(CDtPrinterInfo i_printer, string i_logMethodName) {
            // Held jobs that already have communication results are set to Completed with
            // NormalEnd and the current time, reported in one event, and moved to the notified
            // set. Held jobs without results stay on the printer.
            List<CDtJobInfoBase> isHeldJobs = i_printer.JobList.FindAll(job => job.IsHeld);
            List<CDtFaxSendJobInfo> heldCompleteJobs = new List<CDtFaxSendJobInfo>();

            if (isHeldJobs != null && isHeldJobs.Count > 0) {
                // The foreach casts each held job to CDtFaxSendJobInfo.
                foreach (CDtFaxSendJobInfo job in isHeldJobs) {
                    // 通信済みかどうか
                    if (job.FaxCommStateList != null && job.FaxCommStateList.Count > 0) {
                        job.JobState = DtJobState.Completed;
                        job.JobCompleteState = DtJobCompleteState.NormalEnd;
                        job.JobCompleteTime = DateTime.Now;
                        heldCompleteJobs.Add(job);
                    }
                }

                // No event is raised when none of the held jobs had results.
                if (heldCompleteJobs == null || heldCompleteJobs.Count == 0) return;

                //完了通知
                if (JobCompletedEvent != null) {
                    Action notifyJobCompleteAction = new Action(
                        () => {
                            CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                            args.EventType = DtMonitorType.FaxSend;
                            args.SetJobs(new List<CDtJobInfoBase>(heldCompleteJobs));

                            JobCompletedEvent(i_printer, args);
                        }
                    );

                    m_ownerDispatcher.Invoke(notifyJobCompleteAction);
                }

                foreach (CDtJobInfoBase job in heldCompleteJobs) {
                    CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "{0}::: Held Job ::: jobInfo=[{1}]",
                                            i_logMethodName, job.ToFullString());
                    i_printer.AddNotifiedJob(job);
                    i_printer.RemoveJob(job);
                }
            }
        }

        private void notifyJobState() {
            CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Raises JobStateChangedEvent once per traced print and fax-send printer, each time
            // with a snapshot of its current job list, synchronously on the owner thread.
            if (m_monitorPrintList != null && m_monitorPrintList.Count > 0) {
                foreach (string ip in m_monitorPrintList.Keys) {
                    List<CDtPrinterInfo> printerList = m_monitorPrintList[ip] as List<CDtPrinterInfo>;

                    foreach (CDtPrinterInfo printer in printerList) {
                        if (JobStateChangedEvent != null) {
                            Action notifyJobStateAction = new Action(
                                () => {
                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                    args.EventType = DtMonitorType.Print;
                                    // The job list is copied before the event, so listeners do not
                                    // hold the printer's live list.
                                    args.SetJobs(new List<CDtJobInfoBase>((new List<CDtJobInfoBase>(printer.JobList))));

                                    JobStateChangedEvent(printer, args);
                                }
                                );

                            m_ownerDispatcher.Invoke(notifyJobStateAction);
                        }
                    }
                }
            }

            if (m_monitorFaxSendList != null && m_monitorFaxSendList.Count > 0) {
                foreach (string ip in m_monitorFaxSendList.Keys) {
                    List<CDtPrinterInfo> printerList = m_monitorFaxSendList[ip] as List<CDtPrinterInfo>;

                    foreach (CDtPrinterInfo printer in printerList) {
                        if (JobStateChangedEvent != null) {
                            Action notifyJobStateAction = new Action(
                                () => {
                                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                                    args.EventType = DtMonitorType.FaxSend;
                                    args.SetJobs(new List<CDtJobInfoBase>((new List<CDtJobInfoBase>(printer.JobList))));

                                    JobStateChangedEvent(printer, args);
                                }
                                );

                            m_ownerDispatcher.Invoke(notifyJobStateAction);
                        }
                    }
                }
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        //fax受信
        private void faxRecieveEventHandler(object sender, CDtFaxResultEventArgs e) {
            CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // A missing argument or an empty communication list is logged, and no event is raised.
            if (e == null) {
                CDtMonitorConstants.Logger.LogError("CDtFaxResultEventArgs e is nuii");
                return;
            }

            if (e.CommInfoList == null || e.CommInfoList.Count == 0) {
                CDtMonitorConstants.Logger.LogError("e.CommInfoList is nuii");
                return;
            }

            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "e=[{0}]", e);
            foreach (CDtFaxCommInfo commInfo in e.CommInfoList) CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "commInfo=[{0}]", commInfo);

            // The sender is the job monitor of one IP, and its address selects the fax-receive
            // bucket.
            CDtJobMonitor jobMonitor = (sender as CDtJobMonitor);
            string ipAddress = jobMonitor.IpAddress;
            CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "jobMonitor.IpAddress=[{0}]", ipAddress);

            if (m_monitorFaxRecieveList != null && m_monitorFaxRecieveList.Count > 0) {
                if (m_monitorFaxRecieveList.ContainsKey(ipAddress)) {
                    List<CDtPrinterInfo> printerList = m_monitorFaxRecieveList[ipAddress] as List<CDtPrinterInfo>;

                    // Every fax-receive entry under the reporting IP gets its own event, with
                    // FaxName set to that entry's printer name. Example: two fax queues on one
                    // device IP produce two events.
                    foreach (CDtPrinterInfo printer in printerList) {
                        if (FaxRecieveEvent != null) {
                            Action notifyFaxRecieveAction = new Action(
                                () => {
                                    // createEventArgs builds a separate argument object for each
                                    // event, so each carries its own FaxName.
                                    CDtFaxResultEventArgs args = createEventArgs(e, printer.PrinterName);
                                    FaxRecieveEvent(sender, args);
                                }
                            );

                            m_ownerDispatcher.Invoke(notifyFaxRecieveAction);
                        }
                    }
                }
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        private static CDtFaxResultEventArgs createEventArgs(CDtFaxResultEventArgs i_base, string i_faxName) {
            CDtFaxResultEventArgs args = new CDtFaxResultEventArgs();
            args.EventType = i_base.EventType;
            args.FaxName = i_faxName;
            args.JobHandle = i_base.JobHandle;
            args.JobIDNumberOnClient = i_base.JobIDNumberOnClient;
            args.IsImperfect = i_base.IsImperfect;
            // Each communication entry gets a new CDtFaxCommInfo filled through the source entry's
            // Copy. A null or empty source list leaves the new arguments without communication
            // entries.
            if (i_base.CommInfoList != null && i_base.CommInfoList.Count > 0) {
                IList<CDtFaxCommInfo> commInfoList = new List<CDtFaxCommInfo>();
                foreach (CDtFaxCommInfo item in i_base.CommInfoList) {
                    CDtFaxCommInfo commInfo = new CDtFaxCommInfo();
                    item.Copy(commInfo);
                    commInfoList.Add(commInfo);
                }
                args.SetCommInfo(commInfoList);
            }

            return args;
        }

        /// <summary>
        /// PrinterDeviceStatusイベントハンドラ
        /// ・機器状態のイベント受信後の、dispatcherへの同期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printerDeviceStatusEventHandler(object sender, CDtDeviceStatusEventArgs e) {
            // A device status change is passed on as a job state change for the sending printer,
            // with a copy of its job list. Senders that are not a CDtPrinterInfo are ignored.
            if (JobStateChangedEvent != null) {
                Action notifyJobStateAction = new Action(
                    () => {
                        CDtPrinterInfo printer = sender as CDtPrinterInfo;

                        if (printer != null) {
                            CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                            args.EventType = DtMonitorType.Print;
                            args.SetJobs(new List<CDtJobInfoBase>((new List<CDtJobInfoBase>(printer.JobList))));

                            JobStateChangedEvent(printer, args);
                        }
                    }
                );

                m_ownerDispatcher.Invoke(notifyJobStateAction);
            }
        }

        private void traceErrorNotificationEventHandler(object sender, EventArgs e) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtMonitorConstants.Logger.LogLocalFunctionStart(logMethodName);

            // Raised only when someone listens; sender and arguments are passed through unchanged.
            if (TraceErrorNotificationEvent != null) {
                Action notifyTraceErrorNotificationAction = new Action(
                    () => {
                        TraceErrorNotificationEvent(sender, e);
                    }
                );

                m_ownerDispatcher.Invoke(notifyTraceErrorNotificationAction);
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(logMethodName);
        }

        private void networkAvailabilityChangedEventHandler(object sender, NetworkAvailabilityEventArgs e) {

            if (e == null) return;
            CDtMonitorConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "e.IsAvailable=[{0}]", e.IsAvailable.ToString());

            // Only a network becoming available makes every job monitor call UpdateEventSet; a
            // lost network is only logged.
            if (e.IsAvailable) {
                //CDtEventMonitorでのネットワーク制御についてのみ実施しています。
                if (m_jobMonitorList != null && m_jobMonitorList.Count > 0) {
                    foreach (string ip in m_jobMonitorList.Keys) {
                        m_jobMonitorList[ip].UpdateEventSet();
                    }
                }
            }

            CDtMonitorConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// check is shutting down.
        /// </summary>
        /// <returns>true:SHUTDOWN</returns>
        private bool isShuttingDown(string i_method) {
            // The flag is written by Shutdown, and every long step polls it through this method.
            if (m_isShuttingDown) {
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "Now is shutting down... at{0}", i_method); 
            }
            return m_isShuttingDown;
        }

        /// <summary>
        /// Sets the shutdown flag, waits while a reconfiguration is running, and then tears down on
        /// the job manager thread. The flag makes in-progress steps return early, and finally
        /// resets it, so a later Initialize can run again.
        /// </summary>
        public void Shutdown(bool i_sync) {
            try {
                CDtMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_isShuttingDown = true;
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "m_isShuttingDown=[{0}].", m_isShuttingDown.ToString());

                int count = 0;
                // Polls every 100 ms with no upper limit. The Waiting log appears about once a
                // minute: the first after 602 polls and then every 601, at 0.1 s each.
                while (m_isConfiguring) {
                    Thread.Sleep(100); // 0.1 seconds wait

                    // On the owner thread, queued calls from the job manager thread are run here,
                    // since that work cannot finish while this thread does not process them.
                    if (m_ownerDispatcher.CheckAccess())
                        m_ownerDispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));

                    // The counter only spaces out the log lines; it does not end the wait.
                    if (count > 600) {
                        CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "Waiting...");
                        count = 0;
                    }
                    count++;
                }

                // With i_sync false the teardown is only queued, and finally resets the flag
                // before the queued teardown runs.
                shutdown(i_sync);
            } finally {
                m_isShuttingDown = false;
                CDtMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Forces buffered log output out, because the process may end soon after.
                CIwLogManager.LogForceFlush();
            }
        }

        private void shutdown(bool i_sync) {
            string logMethodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name + "(Invoke)";

            // The teardown stops network callbacks, saves open jobs while the printer lists are
            // still filled, stops the notify monitor and importer, disposes the job monitors and
            // the event monitor, and then disposes and clears the printer entries.
            Action jobManagerShutdown = () => {
                CDtMonitorConstants.Logger.LogFunctionStart(logMethodName);

                if (m_networkChangedEventHandler != null) {
                    NetworkChange.NetworkAvailabilityChanged -= m_networkChangedEventHandler;
                    m_networkChangedEventHandler = null;
                }

                // save job information file
                saveJobInfoFile();
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "Saved JobInfo.");

                // Stop PrinterNotifyMonitor
                CDtPrinterNotifyMonitor.GetInstance().Dispose();
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "CDtPrinterNotifyMonitor Disposed.");

                if (m_faxHistoryImportEventHandler != null) {
                    CDtImporterManager.Instance.ImportJobEvent -= m_faxHistoryImportEventHandler;
                    m_faxHistoryImportEventHandler = null;
                }

                CDtImporterManager.Instance.Dispose();

                // Stop JobMonitor
                if (m_jobMonitorList != null && m_jobMonitorList.Count > 0) {
                    foreach (string ip in m_jobMonitorList.Keys) {
                        CDtJobMonitor jobMonitor = m_jobMonitorList[ip];
                        if (jobMonitor != null) jobMonitor.Dispose();
                    }
                    m_jobMonitorList.Clear();
                }
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "CDtJobMonitor list Disposed.");

                // stop EventMonitor
                CDtEventMonitor.GetInstance().Dispose();
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "CDtEventMonitor Disposed.");

                clearPrinterList(m_monitorPrintList);
                clearPrinterList(m_monitorFaxSendList);
                clearPrinterList(m_monitorFaxRecieveList);
                CDtMonitorConstants.Logger.LogComment(CDtTracerConstants.DEBUG_LEVEL_2, "Printer list Cleared.");
                CDtMonitorConstants.Logger.LogFunctionEnd(logMethodName);
            };

            // If the job manager thread has already ended, nothing is torn down.
            if (m_jobManagerDispatcher != null) {
                if (i_sync)
                    m_jobManagerDispatcher.Invoke(jobManagerShutdown);
                else
                    m_jobManagerDispatcher.BeginInvoke(jobManagerShutdown);
            }
        }

        /// <summary>
        /// Disposes every non-null entry in every bucket and then empties the dictionary; the
        /// dictionary object itself is kept.
        /// </summary>
        private static void clearPrinterList(IDictionary<string, IList<CDtPrinterInfo>> i_dictionary) {
            if (i_dictionary != null && i_dictionary.Count > 0) {

                foreach (string key in i_dictionary.Keys) {
                    IList<CDtPrinterInfo> list = i_dictionary[key];
                    if (list != null && list.Count > 0) {
                        foreach (CDtPrinterInfo item in list) {
                            if (item != null) item.Dispose();
                        }
                    }
                }

                i_dictionary.Clear();
            }
        }

        #endregion Private Methods

        #region Dispose

        /// <summary>
        /// Set by the first Dispose and cleared by Initialize, so a manager that has been
        /// re-initialized can be disposed again.
        /// </summary>
        bool m_disposed = false;
        /// <summary>
        /// Only explicit disposal runs a synchronous Shutdown and aborts the worker thread; the
        /// finalizer path does neither.
        /// </summary>
        void Dispose(bool disposing) {
            if (!m_disposed) {
                m_disposed = true;
                if (disposing) {
                    // Synchronous, so the teardown on the job manager thread completes before that
                    // thread is aborted.
                    Shutdown(true);
                    
                    if (m_jobManagerThread != null) {
                        // The abort ends the dispatcher loop, and jobManagerThread logs it as a
                        // caution and clears m_jobManagerDispatcher.
                        m_jobManagerThread.Abort();
                        m_jobManagerThread = null;
                    }
                }
            }
        }

        public void Dispose() {
            CDtMonitorConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            Dispose(true);
            GC.SuppressFinalize(this);
            CDtMonitorConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Calls Dispose(false), which only sets the flag and does no shutdown work.
        /// </summary>
        ~CDtJobManager() {
            Dispose(false);
        }

        #endregion Dispose
    }
}

#pragma warning restore 1591
