/*
 * Watches the Windows print spooler through the native wrapper and republishes printer-list
 * changes and job changes as .NET events. The first GetInstance call captures the calling thread's
 * dispatcher as the owner. Start then launches a background STA thread that registers the native
 * callbacks and pumps its own dispatcher, and AddPrinter and RemovePrinter queue per-printer
 * registration onto that thread. Native job callbacks keep a per-printer list of the current
 * user's jobs under m_lockObj, and both kinds of notification are posted back to the owner
 * dispatcher asynchronously. IsJobExist reads the same lists from any thread, and Dispose
 * unregisters everything on the monitor thread before aborting it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Class detecting printer queue status and job status.
    /// This class will call CDtPrinterNotifyWrapper class dll to use api.
    /// And send CDtPrinterNotifyEventArgs using event like PrinterNotifyJobEvent and PrinterNotifyConfigEvent.
    /// </summary>
    public class CDtPrinterNotifyMonitor : IDisposable
    {
        /// <summary>
        /// The instance of this class.
        /// </summary>
        private static CDtPrinterNotifyMonitor s_instance = null;

        /// <summary>
        /// The characters removed from the machine name.
        /// </summary>
        private static char[] invalidChars = new char[] { '<', '>', ';', ':', '"', '*', '+', '=', '\\', '|', ',', '?' };

        /// <summary>
        /// The machine name.
        /// </summary>
        private string m_machineName;

        /// <summary>
        /// The user name.
        /// </summary>
        private string m_userName;

        /// <summary>
        /// The dispatcher of the owner thread.
        /// </summary>
        private Dispatcher m_ownerDispatcher;

        /// <summary>
        /// The dispatcher of the monitor thread.
        /// </summary>
        private Dispatcher m_monitorDispatcher;

        /// <summary>
        /// The monitor thread.
        /// </summary>
        private Thread m_monitorThread;

        /// <summary>
        /// The job list of each monitored printer.
        /// </summary>
        private Dictionary<string, IList<DtSS_JOB_NOTIFY_DATA>> m_printerJobList;

        /// <summary>
        /// The printer changed callback.
        /// </summary>
        private CDtPrinterNotifyWrapper.PrinterChangedCallback m_prnChangedCallBack;

        /// <summary>
        /// The job list changed callback.
        /// </summary>
        private CDtPrinterNotifyWrapper.JobListChangeCallback m_jobChangedCallBack;

        /// <summary>
        /// The method to obtain the instance of this class.
        /// </summary>
        /// <returns>The result of instance.</returns>
        public static CDtPrinterNotifyMonitor GetInstance()
        {
            // Lazily creates the single instance. The constructor runs on the calling thread, so
            // the first caller's thread becomes the one on which every event is delivered.
            if (s_instance == null)
            {
                s_instance = new CDtPrinterNotifyMonitor();
            }

            return s_instance;
        }

        /// <summary>
        /// This object will be used as lock object.
        /// </summary>
        private object m_lockObj = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrinterNotifyMonitor"/> class.
        /// </summary>
        private CDtPrinterNotifyMonitor()
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            m_machineName = Environment.MachineName;
            // Later compared with the spooler's job user name in onJobListChangedNotification,
            // where jobs of any other user are ignored.
            m_userName = Environment.UserName;

            // Dispatcher.CurrentDispatcher creates a dispatcher for this thread if it has none.
            // Events are posted to it with BeginInvoke, so they are delivered only while this
            // thread runs a dispatcher loop, such as a WPF UI thread.
            m_ownerDispatcher = Dispatcher.CurrentDispatcher;

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "m_machineName=[{0}], m_userName=[{1}]",
                m_machineName,
                m_userName);
        }

        /// <summary>
        /// The printer notify config event handler.
        /// </summary>
        public event EventHandler<CDtPrinterNotifyEventArgs> PrinterNotifyConfigEvent;

        /// <summary>
        /// The method to send printer notify config event.
        /// </summary>
        /// <param name="i_args">The CDtPrinterNotifyEventArgs object.</param>
        private void firePrinterNotifyConfigEvent(CDtPrinterNotifyEventArgs i_args)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The handler check runs on the owner thread at delivery time, not when the
            // notification arrives, so the subscribers present at delivery are the ones called.
            Action action = () =>
            {
                if (PrinterNotifyConfigEvent != null)
                {
                    PrinterNotifyConfigEvent(this, i_args);
                }
            };
            // BeginInvoke returns at once, so the native callback thread is never blocked by
            // subscribers. Posts of the same priority are delivered in the order they were made.
            m_ownerDispatcher.BeginInvoke(action);

            CDtTracerConstants.Logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The printer notify job event handler.
        /// </summary>
        public event EventHandler<CDtPrinterNotifyEventArgs> PrinterNotifyJobEvent;

        /// <summary>
        /// The method to send printer notify job event.
        /// </summary>
        /// <param name="i_args">The CDtPrinterNotifyEventArgs object.</param>
        private void firePrinterNotifyJobEvent(CDtPrinterNotifyEventArgs i_args)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // This is the same asynchronous hand-off as firePrinterNotifyConfigEvent. Job events
            // and config events share the owner dispatcher's queue, so their relative order is
            // kept.
            Action action = () =>
            {
                if (PrinterNotifyJobEvent != null)
                {
                    PrinterNotifyJobEvent(this, i_args);
                }
            };
            m_ownerDispatcher.BeginInvoke(action);

            CDtTracerConstants.Logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The method start monitoring.
        /// </summary>
        public void Start()
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The lock lets concurrent Start calls create at most one live monitor thread. A call
            // made while the thread is still alive does nothing.
            lock (m_lockObj)
            {
                if (m_monitorThread == null || !m_monitorThread.IsAlive)
                {
                    // This manual-reset handle is disposed after the wait. monitorPrinterNotify
                    // sets it after initialize, or in its error path, so WaitOne returns once
                    // m_monitorDispatcher is assigned or startup has failed.
                    using (EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.ManualReset))
                    {
                        m_monitorThread = new Thread(new ParameterizedThreadStart(monitorPrinterNotify));
                        m_monitorThread.SetApartmentState(ApartmentState.STA);
                        // As a background thread it does not keep the process alive. shutdown ends
                        // it explicitly with Abort.
                        m_monitorThread.IsBackground = true;
                        m_monitorThread.Start(handle);
                        // Blocks the caller, while it holds m_lockObj, until the monitor thread
                        // signals. This ensures m_monitorDispatcher is set before AddPrinter or
                        // RemovePrinter queue work on it.
                        handle.WaitOne();
                    }
                }
            }

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// This method adds printer to monitor.
        /// </summary>
        /// <param name="i_printer">The printer name string.</param>
        public void AddPrinter(string i_printer)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_printer=[{0}]",
                i_printer);

            // Runs on the monitor thread, so the native registration and the dictionary entry are
            // made there. AddPrinter returns before this executes, and Start must already have run
            // because m_monitorDispatcher stays null until then.
            Action action = () =>
                {
                    lock (m_lockObj)
                    {
                        // Duplicate adds are ignored. The printer gets an empty job list only when
                        // native registration returns 0, so a failed registration leaves no entry
                        // and a later AddPrinter tries again.
                        if (!m_printerJobList.ContainsKey(i_printer))
                        {
                            int ret = CDtPrinterNotifyWrapper.AddJobListChangeNotification(i_printer, m_jobChangedCallBack);
                            if (ret == 0)
                            {
                                m_printerJobList.Add(i_printer, new List<DtSS_JOB_NOTIFY_DATA>());
                            }
                            else
                            {
                                CDtTracerConstants.Logger.LogError("Failed AddJobListChangeNotification:[{0}]", ret.ToString(CultureInfo.InvariantCulture));
                            }
                        }
               }
            };

            m_monitorDispatcher.BeginInvoke(action);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// This method remove printer from monitor.
        /// </summary>
        /// <param name="i_printer">The printer name string.</param>
        public void RemovePrinter(string i_printer)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_printer=[{0}]",
                i_printer);

            // Removing a printer that is not monitored does nothing. The entry and its tracked
            // jobs are dropped only if native unregistration returns 0; otherwise the printer
            // stays monitored.
            Action action = () =>
                {
                    lock (m_lockObj)
                    {
                        if (m_printerJobList.ContainsKey(i_printer))
                        {
                            // Passes the same delegate instance that AddPrinter registered, which
                            // is held in m_jobChangedCallBack.
                            int ret = CDtPrinterNotifyWrapper.RemoveJobListChangeNotification(i_printer, m_jobChangedCallBack);
                            if (ret == 0)
                            {
                                // Dereference job list.
                                m_printerJobList[i_printer].Clear();
                                m_printerJobList[i_printer] = null;

                                // Removing from the dictionary.
                                m_printerJobList.Remove(i_printer);
                            }
                            else
                            {
                                CDtTracerConstants.Logger.LogError("Failed RemoveJobListChangeNotification:[{0}]", ret.ToString(CultureInfo.InvariantCulture));
                            }
                        }
                }
            };

            // Queued like AddPrinter, so an Add followed by a Remove for the same printer runs in
            // that order on the monitor thread.
            m_monitorDispatcher.BeginInvoke(action);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// This method to check there is same job.
        /// </summary>
        /// <param name="i_printer">The printer name.</param>
        /// <param name="i_jobInfo">The job info.</param>
        /// <returns>The flag indicating result of checking.</returns>
        public bool IsJobExist(string i_printer, CDtJobInfoBase i_jobInfo)
        {
            bool isExist = false;

            try
            {
                // A null or empty printer name, or a null job, gives false without touching the
                // job lists.
                if (string.IsNullOrEmpty(i_printer) || i_jobInfo == null)
                {
                    return isExist;
                }

                CDtTracerConstants.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printer=[{0}], i_jobInfo.WindowsJobID=[{1}]",
                    i_printer,
                    i_jobInfo.WindowsJobID.ToString(CultureInfo.InvariantCulture));

                // Taken against the monitor's job callback, which changes the same lists. A
                // printer that is not registered, or whose queued AddPrinter has not run yet,
                // gives false.
                lock (m_lockObj)
                {
                    if (m_printerJobList.ContainsKey(i_printer))
                    {
                        foreach (DtSS_JOB_NOTIFY_DATA notifyJobData in m_printerJobList[i_printer])
                        {
                            // A stored job whose submitted time cannot be converted becomes
                            // DateTime.MinValue, which can only match a job info whose time is
                            // within 180 s of it.
                            DateTime submitted = ToDateTime(notifyJobData.Submitted);

                            // The match rule is compareEqualJob: same spooler job ID and submitted
                            // times less than 180 s apart. JobSubmittedTime is compared directly
                            // with the UTC-kind value from ToDateTime, and DateTime arithmetic
                            // ignores Kind.
                            if (compareEqualJob(
                                notifyJobData.dwJobID,
                                submitted,
                                (uint)i_jobInfo.WindowsJobID,
                                i_jobInfo.JobSubmittedTime))
                            {
                                isExist = true;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "isExist=[{0}]",
                    isExist.ToString());
            }

            return isExist;
        }

        /// <summary>
        /// Convert SYSTEMTIME to DateTime.
        /// </summary>
        /// <param name="i_time">SYSTEMTIME</param>
        /// <returns>DateTime</returns>
        public static DateTime ToDateTime(SYSTEMTIME i_time)
        {
            DateTime retDate = DateTime.MinValue;
            try
            {
                // The fields are taken as UTC. An out-of-range field, such as a month of 0, makes
                // the constructor throw an ArgumentException subclass, which is logged and turned
                // into DateTime.MinValue, the sentinel that onJobListChangedNotification checks
                // for.
                retDate = new DateTime(i_time.wYear, i_time.wMonth, i_time.wDay,
                    i_time.wHour, i_time.wMinute, i_time.wSecond, i_time.wMilliseconds, DateTimeKind.Utc);
            }
            catch (ArgumentException ae)
            {
                CDtTracerConstants.Logger.LogErrorException(ae);
            }
            return retDate;
        }

        /// <summary>
        /// The monitor thread procedure.
        /// </summary>
        /// <param name="i_handle">The EventWaitHandle object.</param>
        private void monitorPrinterNotify(object i_handle)
        {
            // Records whether Start's waiting caller has already been released, so the error path
            // sets the handle at most once.
            bool isSignalled = false;
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Captured on the monitor thread itself before signalling, which is what Start
                // waits for.
                m_monitorDispatcher = Dispatcher.CurrentDispatcher;

                // Must finish before Set, so the dictionary and callback delegates exist before
                // any queued AddPrinter runs.
                initialize();

                (i_handle as EventWaitHandle).Set();
                isSignalled = true;

                // Pumps the monitor dispatcher, which runs queued AddPrinter and RemovePrinter
                // work and shutdown's Invoke. In this class the loop is ended by shutdown's
                // Thread.Abort, which surfaces as the ThreadAbortException caught below.
                Dispatcher.Run();

            }
            catch (ThreadAbortException)
            {
                CDtTracerConstants.Logger.LogComment(
                    1u,
                    "Importer main thread abort.");
            }
            catch (Exception e)
            {
                CDtTracerConstants.Logger.LogErrorException(e);
                // If dispatcher setup or initialize throws before the signal, Start would
                // otherwise stay blocked forever on WaitOne.
                if (!isSignalled)
                {
                    (i_handle as EventWaitHandle).Set();
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The method to initialize.
        /// </summary>
        private void initialize()
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Created on the monitor thread and replaced on each initialize, so a newly started
            // thread begins with no registered printers.
            m_printerJobList = new Dictionary<string, IList<DtSS_JOB_NOTIFY_DATA>>();

            // The delegates are kept in fields because the native side holds only the raw function
            // pointers from Marshal.GetFunctionPointerForDelegate. If the delegates were
            // garbage-collected, later native callbacks would call into freed thunks.
            m_prnChangedCallBack = new CDtPrinterNotifyWrapper.PrinterChangedCallback(onPrinterChangedNotification);
            m_jobChangedCallBack = new CDtPrinterNotifyWrapper.JobListChangeCallback(onJobListChangedNotification);

            // Native initialization comes before the printer-list registration. Neither int result
            // is checked here.
            CDtPrinterNotifyWrapper.PrinterNotifyInitialize();
            CDtPrinterNotifyWrapper.AddPrinterListChangedNotification(m_prnChangedCallBack);

            CDtTracerConstants.Logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The callback for notification of printer queue status.
        /// </summary>
        /// <param name="pPrinterName">The printer name.</param>
        /// <param name="dwReason">The notification reason code.</param>
        /// <param name="pNotifyData">The notify data.</param>
        /// <param name="pClientData">The client data.</param>
        private void onPrinterChangedNotification(
            [MarshalAs(UnmanagedType.LPWStr)] string pPrinterName,
            UInt32 dwReason,
            IntPtr pNotifyData,
            IntPtr pClientData)
        {
            // Get notify data.
            DtSS_PRINTER_NOTIFY_DATA notifyData =
                (DtSS_PRINTER_NOTIFY_DATA)Marshal.PtrToStructure(pNotifyData, typeof(DtSS_PRINTER_NOTIFY_DATA));

            // Give notify data to receiver
            CDtPrinterNotifyEventArgs args = new CDtPrinterNotifyEventArgs();
            // Called by native code for printer changes. Unlike job notifications it takes no
            // lock, keeps no state and applies no user filter, so every change is forwarded to
            // PrinterNotifyConfigEvent through the owner dispatcher.
            args.PrinterName = pPrinterName;
            args.Reason = dwReason;
            args.printerNotifyData = notifyData;

            firePrinterNotifyConfigEvent(args);
        }

        /// <summary>
        /// The callback for notification of printer job status.
        /// </summary>
        /// <param name="pPrinterName">The printer name.</param>
        /// <param name="dwJobID">The Windows spooler job id.</param>
        /// <param name="dwReason">The notification reason code.</param>
        /// <param name="pNotifyData">The notify data.</param>
        /// <param name="pClientData">The client data.</param>
        private void onJobListChangedNotification(
            [MarshalAs(UnmanagedType.LPWStr)] string pPrinterName,
            UInt32 dwJobID,
            UInt32 dwReason,
            IntPtr pNotifyData,
            IntPtr pClientData)
        {
            // For each monitored printer, keeps one entry per job of the current user. Repeated
            // notifications for the same job are merged into that entry, the result is published,
            // and the entry is dropped once the deleted status bit appears.
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "pPrinterName:[{0}], dwJobID:[{1}], dwReason:[{2}]",
                    pPrinterName,
                    dwJobID.ToString(CultureInfo.InvariantCulture),
                    dwReason.ToString(CultureInfo.InvariantCulture));

                // The whole update runs under m_lockObj, so list changes never interleave with
                // IsJobExist or with the queued AddPrinter and RemovePrinter work.
                lock (m_lockObj)
                {
                    // Get notify data.
                    DtSS_JOB_NOTIFY_DATA notifyData =
                        (DtSS_JOB_NOTIFY_DATA)Marshal.PtrToStructure(pNotifyData, typeof(DtSS_JOB_NOTIFY_DATA));

                    CDtTracerConstants.Logger.LogComment(
                        2u,
                        "JobType=[{0}], pMachineName=[{1}], pUserName=[{2}], pJobName=[{3}], pPortName=[{4}], Submitted=[{5}], dwStatus=[{6}]",
                        notifyData.JobType.ToString(CultureInfo.InvariantCulture),
                        notifyData.pMachineName,
                        notifyData.pUserName,
                        notifyData.pJobName,
                        notifyData.pPortName,
                        ToDateTime(notifyData.Submitted).ToString(),
                        toStatusString(notifyData.dwStatus));

                    // Check target user.
                    if (string.IsNullOrEmpty(notifyData.pUserName))
                    {
                        // A job with no user name cannot be attributed, so it is dropped without
                        // an event.
                        CDtTracerConstants.Logger.LogComment(
                            2u,
                            "notifyData.pUserName is null or empty => Ignore job...");

                        return;
                    }
                    else if (!notifyData.pUserName.Equals(m_userName))
                    {
                        // String.Equals is ordinal and case-sensitive, so a spooler user name that
                        // differs only in case from Environment.UserName counts as another user.
                        CDtTracerConstants.Logger.LogComment(
                            2u,
                            "Other user job [{0}] => Ignore job...",
                            notifyData.pUserName);

                        return;
                    }

                    // Send event
                    DtSS_JOB_NOTIFY_DATA tmpNotifyData = new DtSS_JOB_NOTIFY_DATA();
                    // Notifications for printers not in the dictionary are logged as errors and
                    // raise no event. This includes printers whose RemovePrinter has already run.
                    if (m_printerJobList.ContainsKey(pPrinterName))
                    {
                        // index ends as the position of the matched entry. When nothing matches it
                        // equals the old count, which is exactly where the new entry is appended;
                        // the deleted-status removal below relies on this.
                        int index = 0;

                        IList<DtSS_JOB_NOTIFY_DATA> printJobList = m_printerJobList[pPrinterName];
                        if ((printJobList != null) && (printJobList.Count > 0))
                        {
                            bool isFound = false;
                            foreach (DtSS_JOB_NOTIFY_DATA notifyJobData in printJobList)
                            {
                                DateTime scannedSubmitted = ToDateTime(notifyJobData.Submitted);
                                DateTime notifySubmitted = ToDateTime(notifyData.Submitted);

                                // One invalid submitted time, in either the stored entry or the
                                // notification, ends the whole notification with no event and no
                                // list change.
                                if (scannedSubmitted.Equals(DateTime.MinValue) || notifySubmitted.Equals(DateTime.MinValue))
                                {
                                    CDtTracerConstants.Logger.LogError(
                                        "Illegal job data: ID[{0}] Time[{1}/{2}]",
                                        notifyJobData.dwJobID.ToString(CultureInfo.InvariantCulture),
                                        scannedSubmitted.ToLocalTime().ToString(),
                                        notifySubmitted.ToLocalTime().ToString());

                                    return;
                                }

                                // Example: stored ID 12 submitted at 10:00:00 and a notification
                                // for ID 12 at 10:02:30 are 150 s apart and merge. At 10:03:00 the
                                // gap is 180 s, which is not less than 180, so a new entry is
                                // added.
                                if (compareEqualJob(
                                    notifyJobData.dwJobID,
                                    scannedSubmitted,
                                    notifyData.dwJobID,
                                    notifySubmitted))
                                {
                                    isFound = true;
                                    break;
                                }

                                index++;
                            }

                            if (!isFound)
                            {
                                // For a new job, the raw notification is stored and published
                                // unchanged.
                                printJobList.Add(notifyData);
                                tmpNotifyData = notifyData;
                            }
                            else
                            {
                                // For a known job, the merged fields are written back into the
                                // list slot. The data published is that merged entry, not the raw
                                // notification.
                                DtSS_JOB_NOTIFY_DATA jobNotifyData = printJobList[index];
                                updateJobData(ref jobNotifyData, ref notifyData);
                                printJobList[index] = jobNotifyData;
                                tmpNotifyData = printJobList[index];
                            }
                        }
                        else
                        {
                            // First notification for this printer: it is stored as the only entry,
                            // at index 0.
                            if (printJobList == null)
                            {
                                printJobList = new List<DtSS_JOB_NOTIFY_DATA>();
                            }

                            printJobList.Add(notifyData);
                            tmpNotifyData = notifyData;
                        }

                        // Characters in invalidChars are removed from the published machine name;
                        // for example, "PC<1>" becomes "PC1".
                        tmpNotifyData.pMachineName = trimInvalidChar(tmpNotifyData.pMachineName);

                        CDtPrinterNotifyEventArgs args = new CDtPrinterNotifyEventArgs();
                        args.PrinterName = pPrinterName;
                        args.Reason = dwReason;
                        args.JobNotifyData = tmpNotifyData;

                        // Posted asynchronously, so subscribers see the event only after this
                        // method has already updated or removed the list entry.
                        firePrinterNotifyJobEvent(args);

                        // Remove status is deleted job.
                        if ((tmpNotifyData.dwStatus & 0x00000100u) == 0x00000100u)
                        {
                            // When the published status has the JOB_STATUS_DELETED bit (0x100),
                            // tracking ends: the entry at index is removed after the event.
                            // IsJobExist then returns false for it, and a later notification with
                            // that ID starts a new entry.
                            printJobList.RemoveAt(index);
                        }
                    }
                    else
                    {
                        CDtTracerConstants.Logger.LogError("Illegal job data.");
                    }
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Update job data.
        /// </summary>
        /// <param name="i_target">The target job data.</param>
        /// <param name="i_source">The source job data.</param>
        private static void updateJobData(ref DtSS_JOB_NOTIFY_DATA i_target, ref DtSS_JOB_NOTIFY_DATA i_source)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Job name and status follow the latest notification whenever it carries a value.
            // Machine, user and port are filled only while still empty, so the first non-empty
            // value seen for each is kept.
            if (!string.IsNullOrEmpty(i_source.pJobName))
            {
                CDtTracerConstants.Logger.LogComment(
                    2u,
                    "JobName: {0} => {1}",
                    i_target.pJobName,
                    i_source.pJobName);

                i_target.pJobName = i_source.pJobName;
            }

            if (string.IsNullOrEmpty(i_target.pMachineName) && !string.IsNullOrEmpty(i_source.pMachineName))
            {
                CDtTracerConstants.Logger.LogComment(
                    2u,
                    "MachineName: {0} => {1}",
                    i_target.pMachineName,
                    i_source.pMachineName);

                i_target.pMachineName = i_source.pMachineName;
            }

            if (string.IsNullOrEmpty(i_target.pUserName) && !string.IsNullOrEmpty(i_source.pUserName))
            {
                CDtTracerConstants.Logger.LogComment(
                    2u,
                    "UserName: {0} => {1}",
                    i_target.pUserName,
                    i_source.pUserName);

                i_target.pUserName = i_source.pUserName;
            }

            if (string.IsNullOrEmpty(i_target.pPortName) && !string.IsNullOrEmpty(i_source.pPortName))
            {
                CDtTracerConstants.Logger.LogComment(
                    2u,
                    "PortName: {0} => {1}",
                    i_target.pPortName,
                    i_source.pPortName);

                i_target.pPortName = i_source.pPortName;
            }

            // A status of 0 counts as no status in this notification and leaves the stored one;
            // for example, a stored 0x10 stays 0x10 when 0 arrives.
            if (i_source.dwStatus != 0u)
            {
                CDtTracerConstants.Logger.LogComment(
                    2u,
                    "Status: {0} => {1}",
                    toStatusString(i_target.dwStatus),
                    toStatusString(i_source.dwStatus));

                i_target.dwStatus = i_source.dwStatus;
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Compare jobID and submitted time of jobs.
        /// </summary>
        /// <param name="i_jobID">The target job Id.</param>
        /// <param name="i_dateTime">The target submitted time.</param>
        /// <param name="i_jobID2">The compare job id.</param>
        /// <param name="i_dateTime2">The compare submitted time.</param>
        /// <returns>The flag indicating result of comparing.</returns>
        private static bool compareEqualJob(
            UInt32 i_jobID,
            DateTime i_dateTime,
            UInt32 i_jobID2,
            DateTime i_dateTime2)
        {
            bool isEqual = false;

            // Jobs with different IDs never match, whatever their times.
            if (i_jobID == i_jobID2)
            {
                TimeSpan diffTime = TimeSpan.Zero;
                // Subtracts in whichever order keeps the TimeSpan non-negative, giving the
                // absolute gap between the two times.
                if (i_dateTime >= i_dateTime2)
                {
                    diffTime = i_dateTime - i_dateTime2;
                }
                else
                {
                    diffTime = i_dateTime2 - i_dateTime;
                }

                // If difference is less than 180 seconds treats it as equal job.
                if (diffTime < TimeSpan.FromSeconds(180))
                {
                    CDtTracerConstants.Logger.LogComment(
                        2u,
                        "ID[{0}] / TimeJobSubmitted:  jobSubmitted=[{1}], notifySubmitted=[{2}]",
                        i_jobID.ToString(CultureInfo.InvariantCulture),
                        i_dateTime.ToLocalTime().ToString(),
                        i_dateTime2.ToLocalTime().ToString());

                    isEqual = true;
                }
            }

            return isEqual;
        }

        /// <summary>
        /// The method to trim invalid char.
        /// </summary>
        /// <param name="i_str">The source string.</param>
        /// <returns>The result string.</returns>
        private static string trimInvalidChar(string i_str)
        {
            // Null and empty strings are returned unchanged.
            if (string.IsNullOrEmpty(i_str))
            {
                return i_str;
            }

            // The result is never longer than the input, so a buffer of the input length is
            // enough, and cnt gives the kept length.
            char[] buf = new char[i_str.Length];
            char[] src = i_str.ToCharArray();
            int cnt = 0;
            foreach (char ch in src)
            {
                // Each character is checked against all twelve characters in invalidChars using
                // LINQ Contains.
                if (!invalidChars.Contains(ch))
                {
                    buf[cnt] = ch;
                    cnt++;
                }
            }

            return new string(buf, 0, cnt);
        }

        /// <summary>
        /// The method to parsing jot status.
        /// </summary>
        /// <param name="i_status">The job status.</param>
        /// <returns>The string value of job status.</returns>
        private static string toStatusString(uint i_status)
        {
            // Starts as null, so a status with none of the listed bits, including 0, returns null.
            // += on a null string treats it as empty.
            string statusString = null;

            // From smspl.h file.
            // #define JOB_STATUS_SPOOLING               0x00000008
            if ((i_status & 0x00000008u) == 0x00000008u)
            {
                // Names are appended in this fixed order, not in bit order; for example, 0x110
                // gives "PRINTING | DELETED".
                statusString += string.IsNullOrEmpty(statusString) ? "SPOOLONG" : " | SPOOLONG";
            }

            // #define JOB_STATUS_PAUSED                 0x00000001
            if ((i_status & 0x00000001u) == 0x00000001u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "PAUSED" : "| PAUSED";
            }

            // #define JOB_STATUS_PRINTING               0x00000010
            if ((i_status & 0x00000010u) == 0x00000010u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "PRINTING" : " | PRINTING";
            }

            // #define JOB_STATUS_PRINTED                0x00000080
            if ((i_status & 0x00000080u) == 0x00000080u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "PRINTED" : " | PRINTED";
            }

            // #define JOB_STATUS_RESTART                0x00000800
            if ((i_status & 0x00000800u) == 0x00000800u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "RESTART" : " | RESTART";
            }

            // #define JOB_STATUS_PAPEROUT               0x00000040
            if ((i_status & 0x00000040u) == 0x00000040u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "PAPEROUT" : " | PAPEROUT";
            }

            // #define JOB_STATUS_DELETING               0x00000004
            if ((i_status & 0x00000004u) == 0x00000004u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "DELETING" : " | DELETING";
            }

            // #define JOB_STATUS_DELETED                0x00000100
            if ((i_status & 0x00000100u) == 0x00000100u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "DELETED" : " | DELETED";
            }

            // #define JOB_STATUS_OFFLINE                0x00000020
            if ((i_status & 0x00000020u) == 0x00000020u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "OFFLINE" : " | OFFLINE";
            }

            // #define JOB_STATUS_BLOCKED_DEVQ           0x00000200
            if ((i_status & 0x00000200u) == 0x00000200u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "BLOCKED_DEVQ" : " | BLOCKED_DEVQ";
            }

            // #define JOB_STATUS_ERROR                  0x00000002
            if ((i_status & 0x00000002u) == 0x00000002u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "ERROR" : " | ERROR";
            }

            // #define JOB_STATUS_USER_INTERVENTION      0x00000400
            if ((i_status & 0x00000400u) == 0x00000400u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "USER_INTERVENTION" : " | USER_INTERVENTION";
            }

            // #define JOB_STATUS_COMPLETE               0x00001000
            if ((i_status & 0x00001000u) == 0x00001000u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "COMPLETE" : " | COMPLETE";
            }

            // #define JOB_STATUS_RETAINED               0x00002000
            if ((i_status & 0x00002000u) == 0x00002000u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "RETAINED" : " | RETAINED";
            }

            // #define JOB_STATUS_RENDERING_LOCALLY      0x00004000
            if ((i_status & 0x00004000u) == 0x00004000u)
            {
                statusString += string.IsNullOrEmpty(statusString) ? "RENDERING_LOCALLY" : " | RENDERING_LOCALLY";
            }

            return statusString;
        }

        /// <summary>
        /// This method shut down.
        /// </summary>
        private void shutdown()
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Invoke is synchronous, so unregistration runs on the monitor thread and finishes
                // before that thread is aborted. The null check covers disposing an instance whose
                // Start was never called.
                if (m_monitorDispatcher != null)
                {
                    m_monitorDispatcher.Invoke(new Action(shutdownPrinterNotify));
                }

                if (m_monitorThread != null)
                {
                    // Abort is what ends Dispatcher.Run on the monitor thread. Thread.Abort works
                    // only on .NET Framework; newer .NET runtimes throw
                    // PlatformNotSupportedException.
                    m_monitorThread.Abort();
                    m_monitorThread = null;
                }

                // Clearing the singleton lets GetInstance build a new monitor later, bound to that
                // caller's dispatcher. This instance stays disposed.
                s_instance = null;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This method to shutdown PrinterNotify.
        /// </summary>
        private void shutdownPrinterNotify()
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Unregisters each monitored printer. Return codes are ignored, so one failure
                // does not stop the rest.
                foreach (string printerName in m_printerJobList.Keys)
                { 
                    CDtPrinterNotifyWrapper.RemoveJobListChangeNotification(printerName, m_jobChangedCallBack);
                }

                // Printer-list unregistration and native shutdown run in the reverse order of
                // initialize.
                CDtPrinterNotifyWrapper.RemovePrinterListChangedNotification(m_prnChangedCallBack);
                CDtPrinterNotifyWrapper.PrinterNotifyShutdown();

                m_jobChangedCallBack = null;
                m_prnChangedCallBack = null;

                m_printerJobList.Clear();
                m_printerJobList = null;
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so shutdown still aborts the thread and
                // clears the singleton.
                CDtTracerConstants.Logger.LogErrorException(e);
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region IDisposable Members
        /// <summary>
        /// The value to indecate disposed.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// This method is IDisposable.Dispose implementation.
        /// </summary>
        /// <param name="disposing">This parameter can acquire true or false.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Guards against repeated disposal. The flag is set before shutdown, so a shutdown
            // that throws is not retried.
            if (!m_disposed)
            {
                m_disposed = true;

                // Only explicit Dispose shuts the monitor down. The finalizer path just marks the
                // instance as disposed.
                if (disposing)
                {
                    shutdown();
                }
            }
        }

        /// <summary>
        /// This method is IDisposable.Dispose implementation.
        /// </summary>
        public void Dispose()
        {
            CDtTracerConstants.Logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Does not permit Finalize to be called.
            Dispose(true);

            // After explicit disposal the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Finalize. (Destructor)
        /// </summary>
        ~CDtPrinterNotifyMonitor()
        {
            // Runs only if Dispose was never called. With disposing false it performs no shutdown.
            Dispose(false);
        }
        #endregion
    }
}
