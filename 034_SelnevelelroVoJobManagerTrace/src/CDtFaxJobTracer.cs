/*
 * Tracks fax-send jobs on a single device and updates each tracked job's per-destination
 * communication state, completion state and completion time. The constructors and each
 * SubmitTrackingJob call run initialize, which resolves the device address and creates the device
 * job handler and the device log handler that the tracing overrides share. TraceDeviceJob merges
 * the device's active fax-send jobs into the tracked jobs by matching them with CompareJobInfo.
 * TraceDeviceLog then matches Completed or None jobs against the device's fax logs through
 * compareJobInfo and createCommInfo, and finalises their results. When a job's log cannot be
 * found, the log handler is moved back to its previous pointer so the same logs are read again on
 * the next pass.
 */
using Selnevel.elroVo.Common.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Windows.Threading;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Class of FaxJobTracer(save for each device).
    /// </summary>
    public class CDtFaxJobTracer : CDtJobTracerBase
    {
        #region Private Member
        /// <summary>Full number for compaction of job queue.</summary>
        private int m_compactJobFullNumber = 9;
        /// <summary>Device job handler.</summary>
        private CDtDeviceJobHandler m_deviceJobHandler;
        /// <summary>Printer Log handler.</summary>
        private CDtDeviceLogHandler<CDtFaxLog> m_deviceLogHandler;
        /// <summary>Job Period</summary>
        private int m_traceJobPeriod;
        #endregion

        #region Protected Member

        /// <summary>Full number for compaction of job queue.</summary>
        protected override int CompactJobFullNumber
        {
            // m_compactJobFullNumber is assigned only in its declaration, so this property always
            // returns 9.
            get { return m_compactJobFullNumber; }
        }

        #endregion

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="CDtFaxJobTracer" /> class.</summary>
        /// <param name="i_printerName">[in] Target printer name for track.</param>
        /// <param name="i_dispatcher">[in] Dispatcher for event handler.</param>
        /// <param name="i_compactDeviceIncludeNames">[in] List of device name tthat can be used for compact printing function</param>
        public CDtFaxJobTracer(string i_printerName, Dispatcher i_dispatcher, IList<string> i_compactDeviceIncludeNames)
            : base(i_printerName, i_dispatcher, i_compactDeviceIncludeNames)
        {
            // PrinterName is not set in this class, but initialize reads it. If it resolves to an
            // address that does not parse, initialize throws FormatException and construction
            // fails.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);
            // initialize has to run here so that the job and log handlers exist before any tracing
            // override uses them.
            initialize();
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>Initializes a new instance of the <see cref="CDtFaxJobTracer" /> class.</summary>
        /// <param name="i_ipAddress">[in] Target ipaddress for track.</param>
        /// <param name="i_dispatcher">[in] Dispatcher for event handler.</param>
        /// <param name="i_compactDeviceIncludeNames">[in] List of device name tthat can be used for compact printing function</param>
        public CDtFaxJobTracer(IPAddress i_ipAddress, Dispatcher i_dispatcher, IList<string> i_compactDeviceIncludeNames)
            : base(i_ipAddress, i_dispatcher, i_compactDeviceIncludeNames)
        {
            // With a null address the constructor returns before initialize, so both handlers stay
            // null until a later SubmitTrackingJob calls initialize.
            if (i_ipAddress == null)
            {
                CDtTracerConstants.Logger.LogError("i_ipAddress == null at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ipAddress=[{0}]", i_ipAddress.ToString());
            // On the IP-based path PrinterName is normally empty, so initialize builds the
            // handlers from DeviceAddress. It builds each handler only when that handler is still
            // null.
            initialize();
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>Initializes a new instance of the <see cref="CDtFaxJobTracer" /> class.</summary>
        /// <param name="i_ipAddress">[in] Target ipaddress for track.</param>
        /// <param name="i_dispatcher">[in] Dispatcher for event handler.</param>
        /// <param name="i_traceJobPeriod">[in] Track Job Period[s]</param>
        /// <param name="i_compactDeviceIncludeNames">[in] List of device name tthat can be used for compact printing function</param>
        public CDtFaxJobTracer(IPAddress i_ipAddress, Dispatcher i_dispatcher, int i_traceJobPeriod, IList<string> i_compactDeviceIncludeNames)
            : base(i_ipAddress, i_dispatcher, i_compactDeviceIncludeNames)
        {
            // An early return here also leaves m_traceJobPeriod at its default of 0, which turns
            // off the time-window check in compareJobInfo.
            if (i_ipAddress == null)
            {
                CDtTracerConstants.Logger.LogError("i_ipAddress == null at {0}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_ipAddress=[{0}]" + "i_traceJobPeriod=[{1}]", i_ipAddress.ToString(), i_traceJobPeriod);

            // The period is in seconds. Example: with 600 and a job submitted at 10:30 local time,
            // a log that matches by client job number is accepted only if its communication
            // started after 10:20.
            m_traceJobPeriod = i_traceJobPeriod;

            initialize();
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region Public method


        /// <summary>
        /// Submit tracking job.
        /// </summary>
        /// <param name="i_jobInfo">Job info.</param>
        public void SubmitTrackingJob(CDtJobInfoBase i_jobInfo)
        {
            // Starts the log as a local function but ends it with LogFunctionEnd, and passes false
            // as the update flag.
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // All the real work, including the call to initialize, happens in the two-argument
            // overload.
            SubmitTrackingJob(i_jobInfo, false);
           
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Submit tracking job.
        /// </summary>
        /// <param name="i_jobInfo">Job info</param>
        /// <param name="i_isUpdate">Update flag</param>
        public void SubmitTrackingJob(CDtJobInfoBase i_jobInfo, bool i_isUpdate)
        {
            // A null job is logged and ignored before initialize runs, so the handlers are left as
            // they are.
            if (i_jobInfo == null)
            {
                CDtTracerConstants.Logger.LogComment(2, "i_jobInfo is null.");
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_isUpdate=[{0}]", i_isUpdate.ToString());

            // Runs on every submit. When the printer's resolved address is unchanged it returns
            // early and keeps the existing handlers. When the address has changed it rebuilds both
            // handlers and resets the option parameters.
            initialize();

            // Submit trackingjob
            SubmittTrackingJob(i_jobInfo, i_isUpdate);

            // Only fax-send job infos have a communication state list, so other job types skip
            // this extra logging.
            CDtFaxSendJobInfo faxJobInfo = i_jobInfo as CDtFaxSendJobInfo;
            if (faxJobInfo != null)
            {
                CDtFaxSendJobInfo.LogCommentCommStateList(faxJobInfo.FaxCommStateList);
            }

            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>Cancel job.</summary>
        /// <param name="i_printerName">[in] Printer name.</param>
        public void CancelJob(string i_printerName)
        {
            // A null or empty name is treated as a no-op, and nothing is cancelled.
            if (string.IsNullOrEmpty(i_printerName))
            {
                CDtTracerConstants.Logger.LogComment(2, "i_printerName is null.");
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

            // Cancel job in trackingjobs
            CancelTrackingJob(i_printerName);

            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>Cancel job.</summary>
        /// <param name="i_jobInfo">[in] Job to cancel.</param>
        public void CancelJob(CDtJobInfoBase i_jobInfo)
        {
            // A null job is logged and ignored, and nothing is cancelled.
            if (i_jobInfo == null)
            {
                CDtTracerConstants.Logger.LogComment(2, "i_jobInfo is null.");
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Cancel job in trackingjobs
            CancelTrackingJob(i_jobInfo);

            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

         /// <summary>Get Fax job list.</summary>
        /// <param name="i_printerName">[in] Target printer name.</param>
        /// <returns></returns>
        public static IList<CDtFaxSendJobInfo> GetFaxJobList(string i_printerName)
        {
            // Static helper that works without a tracer instance. The finally block writes the end
            // log even when a FormatException or a device error escapes.
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_printerName=[{0}]", i_printerName);

                IList<CDtFaxSendJobInfo> faxJobList = new List<CDtFaxSendJobInfo>();

                // The printer name is turned into an address string, which must parse as an
                // IPAddress. Otherwise a FormatException carrying both values is thrown.
                string ipAddress = CDtTracerUtility.GetIPAddress(i_printerName);
                IPAddress deviceAddress = null;

                if (!IPAddress.TryParse(ipAddress, out deviceAddress))
                {
                    throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid IPAddress - Printer:[{0}], IPAddress:[{1}]", i_printerName, ipAddress));
                }

                // isEnd starts as true and is passed by reference only because the handler
                // signature needs it. Its value after the call is not read.
                bool isEnd = true;
                // A new job handler is built on every call, so no device state is shared with
                // tracer instances.
                CDtDeviceJobHandler deviceJobHandler = new CDtDeviceJobHandler(deviceAddress);
                // The Unicode flag is passed as false here, unlike TraceDeviceJob, which reads it
                // from OptionParameter.
                foreach (CDtJobInfoBase jobInfo in deviceJobHandler.GetActiveJobFaxSend(false, ref isEnd))
                {
                    // The as cast adds null for any returned entry that is not a
                    // CDtFaxSendJobInfo, so callers may receive null items.
                    faxJobList.Add(jobInfo as CDtFaxSendJobInfo);
                }

                CDtTracerConstants.Logger.LogComment(2, "GetActiveJobFaxSend Count {0}", faxJobList.Count);

                return faxJobList;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
        #region Protected method
        /// <summary>Verify log support.(MIB Job LogId support)</summary>
        /// <returns>Support = true or null, NotSupport = false</returns>
        protected override bool? VerifyLogSupport()
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtTracerConstants.Logger.LogLocalFunctionStart(methodName);

            // The support check is forwarded for the current DeviceAddress. A null result is
            // passed through unchanged, and per the summary it counts as supported.
            bool? isSupport = CDtCpcaUtility.VerifyLogSupport(DeviceAddress);

            // A null result is written to the log as the text null, because calling ToString on an
            // empty nullable gives an empty string.
            CDtTracerConstants.Logger.LogLocalFunctionEnd(methodName, "isSupport=[{0}]", (isSupport.HasValue) ? isSupport.ToString() : "null");

            return isSupport;
        }

        /// <summary>Trace job for spooler.</summary>
        /// <param name="i_trackingJobList">[in] Job list for tracking.</param>
        protected override void TraceSpoolerJob(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // Print spool job trace.
            CDtSpoolerJobHandler.TraceSpooler(i_trackingJobList);
        }

        /// <summary>Tracking device job.</summary>
        /// <param name="i_trackingJobList">Job list for tracking.</param>
        /// <param name="i_isJobFull">Job full flag. (True:Full)</param>
        /// <param name="i_compactDeviceIncludeNames">List of device names that can be used for compact printing function</param>
        /// <returns>Current job list is filled correctly.</returns>
        protected override bool TraceDeviceJob(IList<CDtJobInfoBase> i_trackingJobList, ref bool i_isJobFull, IList<string> i_compactDeviceIncludeNames)
        {
            // Starts as true, so every early return below reports support to the caller.
            bool isSupport = true;

            // A null or empty list is logged as an error but still returns true, and i_isJobFull
            // is not touched.
            if (i_trackingJobList == null || i_trackingJobList.Count == 0)
            {
                CDtTracerConstants.Logger.LogError("i_trackingJobList is null or empty.");

                return isSupport;
            }

            // The filter only works on a concrete List. Any other IList implementation leaves
            // transferJobInfos null, and the method returns without querying the device.
            List<CDtJobInfoBase> trackingJobInfos = i_trackingJobList as List<CDtJobInfoBase>;
            List<CDtJobInfoBase> transferJobInfos = null;
            if (trackingJobInfos != null)
            {
                // Only jobs whose transfer is not yet complete justify asking the device for its
                // active jobs. The merge below still walks the full tracking list.
                transferJobInfos = trackingJobInfos.FindAll(job => job.TransferComplete == false);
            }

            if (transferJobInfos == null || transferJobInfos.Count == 0)
            {
                return isSupport;
            }

            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtTracerConstants.Logger.LogLocalFunctionStart(methodName);
            // Get active job list.
            IList<CDtJobInfoBase> activeJobList = null;

            bool isSupportUnicode = OptionParameter.IsSupportUnicode();
            // isSupport is passed by reference so the handler can clear it. When it does, the
            // block after the merge marks sent jobs as failed.
            activeJobList = m_deviceJobHandler.GetActiveJobFaxSend(isSupportUnicode, ref isSupport);
            // A null or empty active list skips the merge, but the support check below still runs.
            if (activeJobList != null && activeJobList.Count > 0)
            {
                // Judge maximum number of the jobs.
                if (activeJobList.Count > GetJobFullNumber(i_compactDeviceIncludeNames))
                {
                    // The flag is only ever raised here and is never reset, so a value already set
                    // by the caller survives. GetJobFullNumber is called a second time just for
                    // the log message.
                    i_isJobFull = true;

                    CDtTracerConstants.Logger.LogError("activeJobList.Count > {0}", GetJobFullNumber(i_compactDeviceIncludeNames));
                }

                // Both loops cast every element to CDtFaxSendJobInfo, so a list holding any other
                // job type throws InvalidCastException here.
                foreach (CDtFaxSendJobInfo deviceJob in activeJobList)
                {
                    CDtTracerConstants.Logger.LogComment(2, "{0}::: Active Job ::: jobInfo=[{1}]", methodName, deviceJob.ToFullString());

                    // Compare to Spooler job list
                    foreach (CDtFaxSendJobInfo trackingJob in i_trackingJobList)
                    {
                        // Every tracking job is compared with every active device job.
                        // CompareJobInfo tries the tracking ID first and otherwise falls back to
                        // the base comparison.
                        if (CompareJobInfo(trackingJob, deviceJob))
                        {
                            // Set job state. (Bigger value is stronger job state.)
                            if (deviceJob.JobState > trackingJob.JobState)
                            {
                                // The state only moves to a higher enum value, so a weaker device
                                // report can never pull a tracked job back to an earlier state.
                                trackingJob.JobState = deviceJob.JobState;
                            }

                            // Set job handle.
                            if (deviceJob.JobHandle != 0)
                            {
                                // Zero means the device gave no handle, so an existing handle is
                                // kept. The client job number and execution mode below follow the
                                // same rule for 0 and None.
                                trackingJob.JobHandle = deviceJob.JobHandle;
                            }

                            // Set JobIdNumberOnClient.
                            if (deviceJob.JobIDNumberOnClient != 0)
                            {
                                trackingJob.JobIDNumberOnClient = deviceJob.JobIDNumberOnClient;
                            }

                            // Set execution mode.
                            if (deviceJob.ExecutionMode != DtExecutionMode.None)
                            {
                                trackingJob.ExecutionMode = deviceJob.ExecutionMode;
                            }

                            // Set Jobname with the priority of the asterisk
                            if (CanReplaceJobName(trackingJob.JobName, deviceJob.JobName))
                            {
                                // The device name replaces the tracked name only when
                                // CanReplaceJobName allows it for this pair of names.
                                trackingJob.JobName = deviceJob.JobName;
                            }

                            // Set sent job.
                            trackingJob.IsSent = true;

                            // Set hold job.
                            trackingJob.IsHeld = deviceJob.IsHeld;

                            // Before this log line, the match has marked the job as sent, and the
                            // held flag is copied as is, so a held job can be released.
                            CDtTracerConstants.Logger.LogComment(2, "{0}::: ==> Tracking ::: jobInfo=[{1}]", methodName, trackingJob.ToFullString());

                            // Fax dial / state
                            IList<CDtFaxCommInfo> faxCommInfoList = trackingJob.FaxCommStateList;
                            // With no destinations recorded yet, the list is rebuilt from the
                            // device entries, copying only the dial data, communication state and
                            // protocol.
                            if (faxCommInfoList == null || faxCommInfoList.Count == 0)
                            {
                                CDtTracerConstants.Logger.LogComment(2, "faxJob.FaxCommStateList is null or empty.");
                                faxCommInfoList = new List<CDtFaxCommInfo>();
                                foreach (CDtFaxCommInfo faxCommInfo in deviceJob.FaxCommStateList)
                                {
                                    CDtFaxCommInfo faxCommInfo1 = new CDtFaxCommInfo();
                                    faxCommInfo1.CommState = faxCommInfo.CommState;
                                    faxCommInfo1.DialData = faxCommInfo.DialData;
                                    faxCommInfo1.FaxProtocol = faxCommInfo.FaxProtocol;
                                    // The number type is set to -1 rather than copied. It is later
                                    // cast to DtFaxNumberType when CompareDialData matches dial
                                    // data.
                                    faxCommInfo1.FaxNumberType = -1;
                                    faxCommInfoList.Add(faxCommInfo1);

                                    CDtTracerConstants.Logger.LogComment(2, faxCommInfo1.ToString());
                                }
                            }
                            else
                            {
                                // isNone records whether any tracked destination had no device
                                // counterpart. In this method it is only written to the log.
                                bool isNone = false;
                                for (int j = 0; j < faxCommInfoList.Count; j++)
                                {
                                    int tempCount = 0;
                                    bool isFind = false;
                                    foreach (CDtFaxCommInfo faxCommInfo in deviceJob.FaxCommStateList)
                                    {
                                        // The first device entry whose dial data matches wins, and
                                        // tempCount holds its index for the removal below.
                                        if (CDtTracerUtility.CompareDialData(faxCommInfoList[j].DialData, faxCommInfo.DialData, (DtFaxNumberType)faxCommInfoList[j].FaxNumberType))
                                        {
                                            faxCommInfoList[j].CommState = faxCommInfo.CommState;
                                            faxCommInfoList[j].FaxProtocol = faxCommInfo.FaxProtocol;
                                            isFind = true;
                                            break;
                                        }
                                        tempCount++;
                                    }
                                    if (isFind)
                                    {
                                        // The matched entry is removed from the device job's own
                                        // list so that repeated numbers pair up in order. Example:
                                        // tracked [A, B, A] against device [A1, A2, B] gives A
                                        // with A1, then B with B, then the second A with A2.
                                        deviceJob.FaxCommStateList.RemoveAt(tempCount);
                                    }
                                    else
                                    {
                                        isNone = true;
                                    }
                                    CDtTracerConstants.Logger.LogComment(2, faxCommInfoList[j].ToString());
                                }
                                CDtTracerConstants.Logger.LogComment(2, "isNone=[{0}]", isNone.ToString());
                            }

                            // Stores either the newly built list or the same list updated in
                            // place.
                            trackingJob.SetFaxCommStateList(faxCommInfoList);
                        }
                    }
                }
            }

            // Support check.
            if (!isSupport)
            {
                // When the device reports the operation as unsupported, every sent job in the
                // whole tracking list is closed as an error, not only the untransferred ones.
                CDtTracerConstants.Logger.LogError("Device do not support operation !!!");
                foreach (CDtFaxSendJobInfo trackingJob in i_trackingJobList)
                {
                    if (trackingJob.IsSent)
                    {
                        trackingJob.JobState = DtJobState.Completed;
                        trackingJob.JobCompleteState = DtJobCompleteState.ErrorEnd;
                        // The completion time is the moment of this check, because the device gave
                        // no real time.
                        trackingJob.JobCompleteTime = DateTime.Now;
                        if (trackingJob.FaxCommStateList != null && trackingJob.FaxCommStateList.Count > 0)
                        {
                            foreach (CDtFaxCommInfo faxCommInfo in trackingJob.FaxCommStateList)
                            {
                                // Each destination is also set to ErrorEnd with a zero-length
                                // communication time that starts now. The end time is therefore
                                // now, matching the job's completion time.
                                faxCommInfo.CommState = DtFaxCommState.ErrorEnd;
                                CDtFaxCommTime time = new CDtFaxCommTime();
                                time.StartTime = DateTime.Now;
                                time.Time = TimeSpan.FromSeconds(0);
                                faxCommInfo.CommTime = time;
                                CDtTracerConstants.Logger.LogComment(2, faxCommInfo.ToString());
                            }
                        }
                        CDtTracerConstants.Logger.LogComment(2, "{0}::: Device Not Supported. ::: jobInfo=[{1}]", methodName, trackingJob.ToFullString());
                    }
                }
            }


            // Log comment
            CDtTracerConstants.Logger.LogLocalFunctionEnd(methodName, "isSupport=[{0}], i_isJobFull=[{1}]",
                isSupport.ToString(), i_isJobFull.ToString());

            // False tells the caller that the device did not support the job query. True covers
            // both success and the early exits.
            return isSupport;
        }

        /// <summary>Tracking device log.</summary>
        /// <param name="i_trackingJobList">Job list for tracking.</param>
        protected override void TraceDeviceLog(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // A null or empty list is logged as an error and nothing is read from the device log.
            if (i_trackingJobList == null || i_trackingJobList.Count == 0)
            {
                CDtTracerConstants.Logger.LogError("i_trackingJobList is null or empty.");

                return;
            }

            {
                // Reading the device log is skipped unless there is an untransferred job and at
                // least one job in Completed or None state.
                if (!continueTraceDeviceLog(i_trackingJobList))
                {
                    return;
                }

                // isFilled turns false as soon as any candidate job finds no log. The finally
                // block then moves the log handler back, so the same log range is read again next
                // time.
                bool isFilled = true;  // initialized true, because recovery is not required because the MIB can not be obtained.
                    // Declared outside the try so that the later re-acquisition with a separate
                    // handler uses the same Unicode setting.
                    bool isSupportUnicode = false;
                string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
                try
                {
                    CDtTracerConstants.Logger.LogLocalFunctionStart(methodName);
                    // Get active job list.
                    List<CDtFaxLog> faxLogs = null;
                    try
                    {
                        isSupportUnicode = OptionParameter.IsSupportUnicode();
                        // The as cast yields null if GetLog returns some other list type, and the
                        // null check below then treats it as no logs.
                        faxLogs = m_deviceLogHandler.GetLog(isSupportUnicode) as List<CDtFaxLog>;
                    }
                    catch (Exception)
                    {
                        // Get log process has an exception, re-cover the previous Job
                        foreach (CDtFaxSendJobInfo jobInfo in i_trackingJobList)
                        {
                            // Jobs already marked Completed are put back to Executing so a later
                            // pass looks for their logs again. The rethrow keeps the original
                            // stack.
                            if (jobInfo.JobState == DtJobState.Completed)
                            {
                                jobInfo.IsSent = true;
                                jobInfo.JobState = DtJobState.Executing;
                            }
                        }
                        // When this rethrow leaves the method, isFilled is still true, so the
                        // finally block logs the end without moving the log pointer back.
                        throw;
                    }

                    if (faxLogs == null)
                    {
                        CDtTracerConstants.Logger.LogComment(2, "faxLogs is null");
                    }
                    else
                    {
                        // The log list is reversed in place after this. Logs matching one job are
                        // therefore gathered in reverse device order, and the rebuild branch
                        // reverses them again to restore that order.
                        CDtTracerConstants.Logger.LogComment(2, "faxLogs.Count=[{0}]", faxLogs.Count.ToString(CultureInfo.InvariantCulture));
                        // Reverse list.
                        faxLogs.Reverse();
                    }

                    // Compare to Spooler job list 
                    foreach (CDtFaxSendJobInfo jobInfo in i_trackingJobList)
                    {
                        // Only jobs that look finished, or whose state is unknown, are looked up
                        // in the log. Executing jobs are left to TraceDeviceJob.
                        if (jobInfo.JobState == DtJobState.Completed || jobInfo.JobState == DtJobState.None)
                        {
                            List<CDtFaxCommInfo> faxCommLogList = new List<CDtFaxCommInfo>();
                            bool isLogFound = false;
                            string jobName = null;

                            // if Log found while normal recovery, use that log information.
                            if (faxLogs != null && faxLogs.Count > 0)
                            {
                                // A job can match several log records, one for each destination,
                                // and every match adds one entry. jobName keeps the first
                                // non-empty name met in the reversed order.
                                foreach (CDtFaxLog log in faxLogs)
                                {
                                    if (compareJobInfo(jobInfo, log))
                                    {
                                        CDtFaxCommInfo faxCommInfo = createCommInfo(log, ref jobName);
                                        faxCommLogList.Add(faxCommInfo);
                                        isLogFound = true;
                                        CDtTracerConstants.Logger.LogComment(2, "TrackinID=[{0}]", jobInfo.TrackingID);
                                        CDtTracerConstants.Logger.LogComment(2, faxCommInfo.ToString());
                                    }
                                }
                            }

                            // if judged as timeout since this Job is in completed.
                            // or The job could not be found in the Log despite that it is in the state of None.
                            if ((jobInfo.JobState == DtJobState.Completed && !isLogFound)
                             || (jobInfo.JobState == DtJobState.None && !isLogFound))
                            {
                                // A Completed job without a log is put back to Executing, because
                                // the device may not have written the record yet. It then falls
                                // into the not-found path and is retried.
                                if (jobInfo.JobState == DtJobState.Completed)
                                {
                                    // Log may not have been recorded immediately after this job was completed.
                                    // Reset the job state if log is not found before timeout.
                                    jobInfo.IsSent = true;
                                    jobInfo.JobState = DtJobState.Executing;
                                }
                                else if (jobInfo.TraceCount > 5)
                                {
                                    // If a MIB Job cannot detect this Job when NotSupport, the Job is followed indefinitely by the last.
                                    // From the fifth time the MIB Job log is requested and the error code is obtained:
                                    // From the fifth time, the MIB Job log is requested, and obtains MIB log and fills in the Log information acquired in spite of an error code.
                                    // However, the log acquired this time may not contain this Job log.
                                    // When the time elapsed since Job Submitted is short (30 minutes or less), reacquire and acquire the MIB log again from 30 minutes before.
                                    try
                                    {
                                        // After more than five traces in None state, a separate
                                        // handler re-reads the log from 30 minutes before
                                        // submission. Example: a job submitted at 14:00 is
                                        // searched in logs from 13:30 on.
                                        CDtDeviceLogHandler<CDtFaxLog> deviceLogHandler = new CDtDeviceLogHandler<CDtFaxLog>(DeviceAddress);

                                        List<CDtFaxLog> faxLogsReaquire = deviceLogHandler.GetLogWithinPeriod(jobInfo.JobSubmittedTime.Subtract(TimeSpan.FromMinutes(30)), isSupportUnicode) as List<CDtFaxLog>;
                                        CDtTracerConstants.Logger.LogError("Re-Acquistion Log. faxLogsReaquire=[{0}]", (faxLogsReaquire != null) ? faxLogsReaquire.Count.ToString(CultureInfo.InvariantCulture) : "null");
                                        if (faxLogsReaquire != null && faxLogsReaquire.Count > 0)
                                        {
                                            foreach (CDtFaxLog log in faxLogsReaquire)
                                            {
                                                // Matches from the re-read log are added exactly
                                                // like normal matches, so a hit here lets the job
                                                // finish normally below.
                                                if (compareJobInfo(jobInfo, log))
                                                {
                                                    CDtFaxCommInfo faxCommInfo = createCommInfo(log, ref jobName);
                                                    faxCommLogList.Add(faxCommInfo);
                                                    isLogFound = true;
                                                    CDtTracerConstants.Logger.LogError("Found in Re-Acquistion Log. faxJob=[{0}], faxCommInfo=[{1}]", jobInfo.ToHashString(), faxCommInfo.ToHashString());
                                                }
                                            }
                                        }
                                    }
                                    catch(Exception exp)
                                    {
                                        CDtTracerConstants.Logger.LogErrorException(exp);
                                        // Only the exact SocketException type retries. Since this
                                        // branch needs TraceCount above 5, a count of 6 becomes 7
                                        // here, and any later failure takes the else path.
                                        if (((exp.GetType() == typeof(System.Net.Sockets.SocketException))) && (jobInfo.TraceCount <= 6))
                                        {
                                            jobInfo.IsSent = true;
                                            jobInfo.JobState = DtJobState.Executing;
                                            jobInfo.TraceCount++;
                                        }
                                        else
                                        {
                                            jobInfo.IsSent = true;
                                            // For other errors the job is parked in None state and
                                            // marked as sent, and the not-found path below still
                                            // applies.
                                            jobInfo.JobState = DtJobState.None;
                                        }
                                    }
                                }
                                // When no log is found, the job is left unchanged for this pass,
                                // and the whole read is flagged so the log pointer is moved back
                                // in the finally block.
                                if (!isLogFound)
                                {
                                    isFilled = false;
                                    CDtTracerConstants.Logger.LogError("Not filled=[{0}]", jobInfo.ToHashString());
                                    continue;
                                }
                            }
                            // faxCommLogList holds one entry for each matching log record, built
                            // by createCommInfo.
                            CDtTracerConstants.Logger.LogComment(2, "faxCommLogList.Count=[{0}]", faxCommLogList.Count.ToString(CultureInfo.InvariantCulture));

                            // Recorded before the matching loop below removes entries from
                            // faxCommLogList, so the job still completes when every log was used
                            // up.
                            bool hasCommLog = faxCommLogList.Count > 0;
                            // Fax dial / state
                            if (jobInfo.FaxCommStateList == null || jobInfo.FaxCommStateList.Count == 0)
                            {
                                // Reverse fax comm log list
                                faxCommLogList.Reverse();

                                // With no destinations recorded yet, the list is rebuilt from the
                                // logs. FaxNumberType is left at its default here instead of the
                                // -1 used by TraceDeviceJob.
                                CDtTracerConstants.Logger.LogComment(2, "FaxCommStateList is null or empty");
                                IList<CDtFaxCommInfo> faxCommInfoList = new List<CDtFaxCommInfo>();
                                foreach (CDtFaxCommInfo faxCommLog in faxCommLogList)
                                {
                                    CDtFaxCommInfo faxCommInfo = new CDtFaxCommInfo();
                                    faxCommInfo.DialData = faxCommLog.DialData;
                                    faxCommInfo.CommState = faxCommLog.CommState;
                                    faxCommInfo.CommTime = faxCommLog.CommTime;
                                    faxCommInfo.CompletedPages = faxCommLog.CompletedPages;
                                    faxCommInfo.StatusDetail = faxCommLog.StatusDetail;
                                    faxCommInfo.FaxProtocol = faxCommLog.FaxProtocol;
                                    faxCommInfoList.Add(faxCommInfo);
                                    CDtTracerConstants.Logger.LogComment(2, faxCommInfo.ToString());
                                }
                                // The job name is updated only in this branch and again in the
                                // completion block below, and both times only when
                                // CanReplaceJobName allows it.
                                jobInfo.SetFaxCommStateList(faxCommInfoList);

                                // Set Jobname with the priority from Job Spooler information of the example since it judged according to other Job.
                                if (CanReplaceJobName(jobInfo.JobName, jobName))
                                {
                                    jobInfo.JobName = jobName;
                                }
                            }
                            else
                            {
                                CDtTracerConstants.Logger.LogComment(2, "FaxCommStateList.Count=[{0}]", jobInfo.FaxCommStateList.Count.ToString(CultureInfo.InvariantCulture));
                                // The flags and times track any cancel log and any error log
                                // without dial data seen during matching. They are used only when
                                // some destination stays unmatched.
                                bool isNone = false;
                                bool isCancel = false;
                                CDtFaxCommTime cancelTime = null;
                                bool isError = false;
                                CDtFaxCommTime errorTime = null;
                                // Comparing the newest one from the Log to the old one of FaxCommInfo
                                if (faxCommLogList.Count > 1)
                                {
                                    // compareCommInfo puts logs without dial data first, then
                                    // orders by number ignoring case. Within one number it puts
                                    // NormalEnd first and then the latest end time, so the first
                                    // hit for a number is the preferred record.
                                    faxCommLogList.Sort(compareCommInfo);
                                }
                                // Tracked destinations are walked from last to first. Each one
                                // takes the first matching log, copies its state, time, pages,
                                // detail and protocol, and removes it.
                                for (int i = jobInfo.FaxCommStateList.Count - 1; i >= 0; i--)
                                {
                                    int tempCount = 0;
                                    bool isFind = false;

                                    foreach (CDtFaxCommInfo faxCommLog in faxCommLogList)
                                    {
                                        // The flags only see logs that the scan reaches before its
                                        // break, and logs removed by earlier matches are not seen
                                        // again. The last time found overwrites any earlier one.
                                        if (faxCommLog.CommState == DtFaxCommState.CancelEnd)
                                        {
                                            isCancel = true;
                                            cancelTime = faxCommLog.CommTime;
                                        }
                                        if (faxCommLog.CommState == DtFaxCommState.ErrorEnd && string.IsNullOrEmpty(faxCommLog.DialData))
                                        {
                                            isError = true;
                                            errorTime = faxCommLog.CommTime;
                                        }
                                        if (CDtTracerUtility.CompareDialData(jobInfo.FaxCommStateList[i].DialData, faxCommLog.DialData, (DtFaxNumberType)jobInfo.FaxCommStateList[i].FaxNumberType))
                                        {
                                            jobInfo.FaxCommStateList[i].CommState = faxCommLog.CommState;
                                            jobInfo.FaxCommStateList[i].CommTime = faxCommLog.CommTime;
                                            jobInfo.FaxCommStateList[i].CompletedPages = faxCommLog.CompletedPages;
                                            jobInfo.FaxCommStateList[i].StatusDetail = faxCommLog.StatusDetail;
                                            jobInfo.FaxCommStateList[i].FaxProtocol = faxCommLog.FaxProtocol;
                                            isFind = true;
                                            CDtTracerConstants.Logger.LogComment(2, jobInfo.FaxCommStateList[i].ToString());
                                            break;
                                        }
                                        tempCount++;
                                    }
                                    if (isFind)
                                    {
                                        // Removing the used log keeps one record from filling two
                                        // destinations that share a number.
                                        faxCommLogList.RemoveAt(tempCount);
                                    }
                                    else
                                    {
                                        // An unmatched destination keeps its old state here. The
                                        // isNone block below may still close it as cancelled or
                                        // failed.
                                        isNone = true;
                                    }
                                }

                                // The log remained in faxCommList has not been recorded in this Job, and performs processing to increase CompletedPage  if it is a proxy transmission etc..
                                // The log is already updated because the FaxCommStateList has recorded the ongoing event, And confirmed the number of FaxCommStateList
                                if (faxCommLogList != null && faxCommLogList.Count > 0)
                                {
                                    // Logs left over after matching belong to extra sends by the
                                    // device, and each one is checked against the tracked numbers.
                                    CDtTracerConstants.Logger.LogError("FaxCommLogList remained.");

                                    foreach (CDtFaxCommInfo faxCommLog in faxCommLogList)
                                    {
                                        List<int> fax = new List<int>();
                                        for (int i = 0; i < jobInfo.FaxCommStateList.Count; i++)
                                        {
                                            if (CDtTracerUtility.CompareDialData(jobInfo.FaxCommStateList[i].DialData, faxCommLog.DialData, (DtFaxNumberType)jobInfo.FaxCommStateList[i].FaxNumberType))
                                            {
                                                fax.Add(i);
                                            }
                                        }
                                        // Pages are added only when exactly one tracked
                                        // destination has this number. Example: 3 pages from the
                                        // matched log plus a leftover log of 2 pages gives 5. When
                                        // zero or several destinations match, nothing changes.
                                        if (fax.Count == 1)
                                        {
                                            // Log is recorded byJob resending by the printer. Then, CompletedPages is increased and updated.
                                            jobInfo.FaxCommStateList[fax[0]].CompletedPages += faxCommLog.CompletedPages;
                                            CDtTracerConstants.Logger.LogError("Resent by device. Increment completed pages.[{0}]",
                                                jobInfo.FaxCommStateList[fax[0]].ToString());
                                        }
                                        else
                                        {
                                            CDtTracerConstants.Logger.LogError("Contain same address(Count=[{0}]) in 1 Job. Not Increment completed pages.",
                                                fax.Count.ToString(CultureInfo.InvariantCulture));
                                        }
                                    }
                                }

                                // Update "Executing" "Wait" status of the jobInfo.FaxCommStateList not filled with the Log as "Cancel" or "Error" according to condition
                                // The case where it became a status of Completed without The job within Cancel or Error state in Log only.
                                if (isNone)
                                {
                                    // Unfinished destinations become CancelEnd with the cancel
                                    // time when a cancel log was seen. Otherwise they become
                                    // ErrorEnd with the error time when an error log without dial
                                    // data was seen. If neither was seen, they stay as they are.
                                    foreach (CDtFaxCommInfo faxCommInfo in jobInfo.FaxCommStateList)
                                    {
                                        if (faxCommInfo.CommState == DtFaxCommState.None
                                         || faxCommInfo.CommState == DtFaxCommState.Executing
                                         || faxCommInfo.CommState == DtFaxCommState.Wait)
                                        {
                                            if (isCancel)
                                            {
                                                CDtTracerConstants.Logger.LogComment(2, "Nonexisting commstate. DialData=[{0}]:CommState=[{1}] => CancelEnd",
                                                    faxCommInfo.DialData, faxCommInfo.CommState.ToString());
                                                faxCommInfo.CommState = DtFaxCommState.CancelEnd;
                                                faxCommInfo.CommTime = cancelTime;
                                            }
                                            else if (isError)
                                            {
                                                CDtTracerConstants.Logger.LogComment(2, "Nonexisting commstate. DialData=[{0}]:CommState=[{1}] => ErrorEnd",
                                                    faxCommInfo.DialData, faxCommInfo.CommState.ToString());
                                                faxCommInfo.CommState = DtFaxCommState.ErrorEnd;
                                                faxCommInfo.CommTime = errorTime;
                                            }
                                        }
                                    }
                                }
                            }
                            // Job state update
                            if (hasCommLog)
                            {
                                // A job counts as completed only when at least one log record
                                // matched it. Otherwise its state stays as it was set earlier.
                                jobInfo.IsSent = true;
                                jobInfo.JobState = DtJobState.Completed;

                                // complete time / status
                                DateTime jobCompleteTime = DateTime.MinValue;
                                // The job result is the strongest destination result, in the order
                                // Unkown, ErrorEnd, CancelEnd, NormalEnd, with None when none
                                // apply. Example: [NormalEnd, CancelEnd, NormalEnd] gives
                                // CancelEnd.
                                DtJobCompleteState jobCompleteState = DtJobCompleteState.None;
                                foreach (CDtFaxCommInfo faxCommInfo in jobInfo.FaxCommStateList)
                                {
                                    if (faxCommInfo.CommState == DtFaxCommState.Unkown)
                                    {
                                        jobCompleteState = DtJobCompleteState.Unkown;
                                    }
                                    if (faxCommInfo.CommState == DtFaxCommState.ErrorEnd)
                                    {
                                        if (jobCompleteState != DtJobCompleteState.Unkown)
                                        {
                                            jobCompleteState = DtJobCompleteState.ErrorEnd;
                                        }
                                    }
                                    else if (faxCommInfo.CommState == DtFaxCommState.CancelEnd)
                                    {
                                        if (jobCompleteState != DtJobCompleteState.Unkown && jobCompleteState != DtJobCompleteState.ErrorEnd)
                                        {
                                            jobCompleteState = DtJobCompleteState.CancelEnd;
                                        }
                                    }
                                    else if (faxCommInfo.CommState == DtFaxCommState.NormalEnd 
                                        && jobCompleteState != DtJobCompleteState.Unkown
                                        && jobCompleteState != DtJobCompleteState.ErrorEnd
                                        && jobCompleteState != DtJobCompleteState.CancelEnd)
                                    {
                                        jobCompleteState = DtJobCompleteState.NormalEnd;
                                    }
                                    // Each end time is start plus duration, and a missing time
                                    // counts as MinValue. Example: start 10:00:00 with 00:01:30
                                    // gives 10:01:30. The job's completion time is the latest end,
                                    // or MinValue if every time is missing.
                                    DateTime time = (faxCommInfo.CommTime != null) ? faxCommInfo.CommTime.StartTime.Add(faxCommInfo.CommTime.Time) : DateTime.MinValue;
                                    if (time > jobCompleteTime)
                                    {
                                        jobCompleteTime = time;
                                    }
                                }
                                jobInfo.JobCompleteState = jobCompleteState;
                                jobInfo.JobCompleteTime = jobCompleteTime;

                                // Set Jobname with the priority from Job Spooler information of the example by the information of the acquired Log.
                                if (CanReplaceJobName(jobInfo.JobName, jobName))
                                {
                                    jobInfo.JobName = jobName;
                                }

                                CDtTracerConstants.Logger.LogComment(2, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());
                            }
                        }
                    }
                }
                finally
                {
                    // The recovery process of Log
                    if (!isFilled)
                    {
                        // Moves the log handler back so the records of jobs still waiting for a
                        // log are read again on the next pass.
                        m_deviceLogHandler.BackToPreviousPointer();
                    }

                    CDtTracerConstants.Logger.LogLocalFunctionEnd(methodName, "filled=[{0}]", isFilled.ToString());
                }
            }
        }

        #endregion 

        #region Private method

        /// <summary>Check Job with Log acquisition processing available.</summary>
        /// <param name="i_trackingJobList">Job list for tracking.</param>
        /// <returns>Log acquisition enable</returns>
        private static bool continueTraceDeviceLog(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // Returns false for a null or empty list, which cannot occur through TraceDeviceLog
            // because it checks first.
            if (i_trackingJobList == null || i_trackingJobList.Count == 0)
            {
                return false;
            }
            // Check complete state( Transfer complete is deleted from list in tracking job )
            List<CDtJobInfoBase> trackingJobInfos = i_trackingJobList as List<CDtJobInfoBase>;
            List<CDtJobInfoBase> transferJobInfos = null;
            if (trackingJobInfos != null)
            {
                transferJobInfos = trackingJobInfos.FindAll(job => job.TransferComplete == false);
            }

            if (transferJobInfos == null || transferJobInfos.Count == 0)
            {
                return false;
            }

            // Check job state
            bool isFindJob = false;
            // The state check runs over all tracked jobs, not only the untransferred ones found
            // above.
            foreach (CDtJobInfoBase jobInfo in i_trackingJobList)
            {
                if (jobInfo.JobState == DtJobState.Completed || jobInfo.JobState == DtJobState.None)
                {
                    isFindJob = true;
                    break;
                }
            }
            if (!isFindJob)
            {
                return false;
            }

            return true;
        }


        /// <summary>Compare FaxCommInfo.</summary>
        /// <param name="commInfo1">Comparison object 1.</param>
        /// <param name="commInfo2">Comparison object 2.</param>
        /// <returns>Comparison result.</returns>
        private static int compareCommInfo(CDtFaxCommInfo commInfo1, CDtFaxCommInfo commInfo2)
        {
            // Used as the Sort comparison in TraceDeviceLog, and its ordering decides which log a
            // destination matches first.
            if (commInfo1 == null && commInfo2 == null)
            {
                return 0;
            }

            // Two entries without dial data are equal. An entry without dial data sorts before one
            // that has dial data.
            if (string.IsNullOrEmpty(commInfo1.DialData) && string.IsNullOrEmpty(commInfo2.DialData))
            {
                return 0;
            }

            if (commInfo1 == null || string.IsNullOrEmpty(commInfo1.DialData))
            {
                return -1;
            }

            if (commInfo2 == null || string.IsNullOrEmpty(commInfo2.DialData))
            {
                return 1;
            }

            // The same number ignoring case is ranked by result and time. Different numbers fall
            // through to ordinal ordering.
            if (commInfo1.DialData.Equals(commInfo2.DialData, StringComparison.OrdinalIgnoreCase))
            {
                // Normal End is more important than otherwise.
                if (commInfo1.CommState == DtFaxCommState.NormalEnd && commInfo2.CommState != DtFaxCommState.NormalEnd)
                {
                    // A NormalEnd record comes before any other result for the same number.
                    return -1;
                }
                if (commInfo1.CommState != DtFaxCommState.NormalEnd && commInfo2.CommState == DtFaxCommState.NormalEnd)
                {
                    return 1;
                }

                // Two records without a time are equal. A record without a time sorts after one
                // that has a time.
                if (commInfo1.CommTime == null && commInfo2.CommTime == null)
                {
                    return 0;
                }

                if (commInfo1.CommTime == null)
                {
                    return 1;
                }

                if (commInfo2.CommTime == null)
                {
                    return -1;
                }

                // Comparison end time
                DateTime endTime1 = commInfo1.CommTime.StartTime.Add(commInfo1.CommTime.Time);
                // Example: records that end at 10:05 and 10:02 sort with the 10:05 one first, so
                // the later send is preferred.
                DateTime endTime2 = commInfo2.CommTime.StartTime.Add(commInfo2.CommTime.Time);
                // Updates are sent, and the latter ones are given priority.
                if (endTime1 < endTime2)
                {
                    return 1;
                }

                if (endTime1 > endTime2)
                {
                    return -1;
                }

                return 0;
            }
            else
            {
                // Example: "0311" sorts before "0322" because the ordinal comparison is negative.
                return string.Compare(commInfo1.DialData, commInfo2.DialData, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>Create Comm info.</summary>
        /// <param name="i_log">Fax log.</param>
        /// <param name="o_jobName">[out]Job name.</param>
        /// <returns>Comm info.</returns>
        private static CDtFaxCommInfo createCommInfo(CDtFaxLog i_log, ref string o_jobName)
        {
            // Builds one destination entry from one log record. The caller's job name is filled
            // only once, from the first log that has a non-empty name.
            CDtFaxCommInfo faxCommInfo = new CDtFaxCommInfo();
            // Holds the first error page's code as text, and ends up as StatusDetail. It stays
            // empty when there are no error pages.
            string errorCode = string.Empty;

            // Job name
            if (string.IsNullOrEmpty(o_jobName) && !string.IsNullOrEmpty(i_log.JobName))
            {
                o_jobName = i_log.JobName;
            }

            // Comm state.
            if (i_log.FaxErrorPages == null || i_log.FaxErrorPages.List == null)
            {
                CDtTracerConstants.Logger.LogComment(2, "log.FaxErrorPages or log.FaxErrorPages.List is null.");
                // A log without an error page list is treated as a normal end.
                faxCommInfo.CommState = DtFaxCommState.NormalEnd;
            }
            else
            {
                string errorLog = "Count:" + i_log.FaxErrorPages.List.Count.ToString(CultureInfo.InvariantCulture);
                // An empty error page list is also treated as a normal end.
                if (i_log.FaxErrorPages.List.Count == 0)
                {
                    faxCommInfo.CommState = DtFaxCommState.NormalEnd;
                }
                else
                {
                    bool isCancelEnd = false;
                    bool isErrorEnd = false;
                    errorLog += ", ErrorPages:";

                    foreach (CDtLogFaxErrorPage errorPage in i_log.FaxErrorPages.List)
                    {
                        if (string.IsNullOrEmpty(errorCode))
                        {
                            // Only the first page's code is kept, even when it is 0.
                            errorCode = errorPage.ErrorCode.ToString(CultureInfo.InvariantCulture);
                        }
                        errorLog += errorPage.ErrorPage.ToString(CultureInfo.InvariantCulture) + "(" + errorPage.ErrorCode.ToString(CultureInfo.InvariantCulture) + ") ";

                        // Codes 99 and 995 make the destination CancelEnd. Any other non-zero code
                        // makes it ErrorEnd, and cancel wins over error. Example: codes [0, 12,
                        // 99] give CancelEnd with StatusDetail "0".
                        if (errorPage.ErrorCode == 99 || errorPage.ErrorCode == 995)
                        {
                            isCancelEnd = true;
                        }
                        else if (errorPage.ErrorCode != 0)
                        {
                            isErrorEnd = true;
                        }
                    }

                    if (isCancelEnd)
                    {
                        faxCommInfo.CommState = DtFaxCommState.CancelEnd;
                    }
                    else if (isErrorEnd)
                    {
                        faxCommInfo.CommState = DtFaxCommState.ErrorEnd;
                    }
                    else
                    {
                        faxCommInfo.CommState = DtFaxCommState.NormalEnd;
                    }
                }
                // After this log line, the dial data is read from FaxNormalDialData without a null
                // check.
                CDtTracerConstants.Logger.LogComment(2, "log.FaxErrorPages=[{0}], faxCommInfo.CommState=[{1}]",
                    errorLog, faxCommInfo.CommState.ToString());
            }

            // DialData
            faxCommInfo.DialData = i_log.FaxNormalDialData.DialData;

            // CommTime
            if (i_log.FaxCommTime != null)
            {
                // When the log has no time, CommTime stays unset. The completion-time calculation
                // then uses MinValue, and compareCommInfo sorts the entry last.
                faxCommInfo.CommTime = i_log.FaxCommTime.ToCommTime();
            }
            else
            {
                CDtTracerConstants.Logger.LogError("log.FaxCommTime is null");
            }

            // CompletedPage
            faxCommInfo.CompletedPages = i_log.FaxCompletedPages;

            // StatusDetail
            faxCommInfo.StatusDetail = errorCode;

            // FaxProtocol
            faxCommInfo.FaxProtocol = i_log.FaxProtocol;

            return faxCommInfo;
        }

        /// <summary>Compare job info.</summary>
        /// <param name="i_jobInfo1">Comparison object 1.</param>
        /// <param name="i_jobInfo2">Comparison object 2.</param>
        /// <returns>Comparison result.</returns>
        protected override bool CompareJobInfo(CDtJobInfoBase i_jobInfo1, CDtJobInfoBase i_jobInfo2)
        {
            // Either argument null gives false.
            bool result = false;
            if (i_jobInfo1 == null || i_jobInfo2 == null)
            {
                return result;
            }

            // GUID compare when set
            if (!string.IsNullOrEmpty(i_jobInfo1.TrackingID) && !string.IsNullOrEmpty(i_jobInfo2.TrackingID))
            {
                result = CDtTracerUtility.CompareGUID(i_jobInfo1.TrackingID, i_jobInfo2.TrackingID);
                if (result)
                {
                    CDtTracerConstants.Logger.LogComment(2, "CompareJobInfo:: TrackingID :: i_jobInfo1=[{0}] / i_jobInfo2=[{1}]",
                        i_jobInfo1.TrackingID, i_jobInfo2.TrackingID);
                }
                return result;
            }

            // Error - if JobOwner(servername) host name , domain name without the match TCP4sockets IP change to be matched
            if (!result)
            {
                // Without tracking IDs on both sides, the base class comparison decides. result is
                // always false on reaching this point.
                result = base.CompareJobInfo(i_jobInfo1, i_jobInfo2);
                if (result)
                {
                    CDtTracerConstants.Logger.LogComment(2, "CompareJobInfo:: Without TrackingID :: i_jobInfo1=[{0}],[{1}],[{2}][0x{3}] / i_jobInfo2=[{4}],[{5}],[{6}][0x{7}]",
                        i_jobInfo1.WindowsJobID.ToString(CultureInfo.InvariantCulture), i_jobInfo1.JobSubmittedTime.ToString(), i_jobInfo1.JobOwner, i_jobInfo1.JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture),
                        i_jobInfo2.WindowsJobID.ToString(CultureInfo.InvariantCulture), i_jobInfo2.JobSubmittedTime.ToString(), i_jobInfo2.JobOwner, i_jobInfo2.JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture));
                }
            }
            return result;
        }

        /// <summary>Log comment tracking job information.</summary>
        protected override void LogCommentTrackingJobInfo()
        {
            // Writes each tracked job and its destinations to the log. Every entry is cast to
            // CDtFaxSendJobInfo.
            if (TrackingJobList != null && TrackingJobList.Count > 0)
            {
                foreach (CDtFaxSendJobInfo faxSendJobInfo in TrackingJobList)
                {
                    CDtTracerConstants.Logger.LogComment(2, "::: ::: jobInfo=[{0}]", faxSendJobInfo.ToFullString());

                    if (faxSendJobInfo.FaxCommStateList != null && faxSendJobInfo.FaxCommStateList.Count > 0)
                    {
                        foreach (CDtFaxCommInfo faxCommInfo in faxSendJobInfo.FaxCommStateList)
                        {
                            CDtTracerConstants.Logger.LogComment(2, "DialData=[{0}], CommState=[{1}]",
                                faxCommInfo.DialData, faxCommInfo.CommState.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>Initialize.</summary>
        private void initialize()
        {
            // Tags this tracer as a fax-send monitor on every call, including calls from
            // SubmitTrackingJob.
            MonitorType = DtMonitorType.FaxSend;

            // A printer name is resolved to an address on every call, so a changed address is
            // picked up here.
            if (!string.IsNullOrEmpty(PrinterName))
            {
                string ipAddress = CDtTracerUtility.GetIPAddress(PrinterName);
                IPAddress deviceAddress = null;

                if (!IPAddress.TryParse(ipAddress, out deviceAddress))
                {
                    // An unparsable address throws FormatException from the constructor or from
                    // SubmitTrackingJob.
                    throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid IPAddress - Printer:[{0}], IPAddress:[{1}]", PrinterName, ipAddress));
                }
                // When the address is unchanged, the existing handlers and their log pointer are
                // kept.
                if (DeviceAddress != null && DeviceAddress.Equals(deviceAddress))
                {
                    return;
                }

                DeviceAddress = deviceAddress;
                m_deviceJobHandler = new CDtDeviceJobHandler(DeviceAddress);
                m_deviceLogHandler = new CDtDeviceLogHandler<CDtFaxLog>(DeviceAddress);
                // New handlers start with fresh state, so the option parameters are reset along
                // with them.
                ReserOptionParameter();
            }
            else
            {
                // Without a printer name, each handler is created once against DeviceAddress,
                // which is whatever the base constructor stored, and is never rebuilt.
                if (m_deviceJobHandler == null)
                {
                    m_deviceJobHandler = new CDtDeviceJobHandler(DeviceAddress);
                }
                if (m_deviceLogHandler == null)
                {
                    m_deviceLogHandler = new CDtDeviceLogHandler<CDtFaxLog>(DeviceAddress);
                }
            }
        }

        /// <summary>Compare job info.</summary>
        /// <param name="i_jobInfo">Comparison object of JobInfo.</param>
        /// <param name="i_log">Comparison object of Log.</param>
        /// <returns>Comparison result.</returns>
        private bool compareJobInfo(CDtJobInfoBase i_jobInfo, CDtFaxLog i_log)
        {
            // Matches a tracked job to a log record. The record's first billing code name is
            // treated as the tracking ID.
            bool result = false;

            // GUID compare when set
            if (i_log.BillingCodes != null && i_log.BillingCodes.List != null && i_log.BillingCodes.List.Count > 0)
            {
                CDtLogBillingCode billingCode = i_log.BillingCodes.List[0];
                // When both the billing code name and the tracking ID are present, the GUID
                // comparison alone decides the result.
                if (!string.IsNullOrEmpty(billingCode.Name) && !string.IsNullOrEmpty(i_jobInfo.TrackingID))
                {
                    result = CDtTracerUtility.CompareGUID(billingCode.Name, i_jobInfo.TrackingID);
                    if (result)
                    {
                        CDtTracerConstants.Logger.LogComment(2, "CompareJobInfo::(Log) TrackingID :: i_jobInfo1=[{0}] / i_jobInfo2=[{1}]",
                            i_jobInfo.TrackingID, billingCode.Name);
                    }
                    return result;
                }
            }

            // Error - if JobOwner(servername) host name , domain name without the match TCP4sockets IP change to be matched
            if (!result && i_jobInfo.JobIDNumberOnClient != 0 && i_log.JobIdNumberOnClient != 0 && i_jobInfo.JobIDNumberOnClient == i_log.JobIdNumberOnClient)
            {
                if (m_traceJobPeriod > 0)
                {
                    // With a period set, the log's communication start must come after the local
                    // submit time minus the period. If either time is missing, result stays false.
                    DateTime afterFrom = (i_log.FaxCommTime != null) ? i_log.FaxCommTime.ToCommTime().StartTime : DateTime.MinValue;
                    if (i_jobInfo.JobSubmittedTime != DateTime.MinValue && afterFrom != DateTime.MinValue)
                    {
                        DateTime submitTime = i_jobInfo.JobSubmittedTime.ToLocalTime();
                        DateTime beforeTo = submitTime - TimeSpan.FromSeconds(m_traceJobPeriod);
                        // Example: with a 600-second period and a submission at 10:30, a log
                        // starting at 10:25 matches and one starting at 10:15 does not.
                        if (afterFrom > beforeTo)
                        {
                            result = true;
                            CDtTracerConstants.Logger.LogComment(2, "CompareJobInfo::(Log) Without TrackingID :: i_jobInfo1=[0x{0}] ({1}) / i_jobInfo2=[0x{2}] ({3})  afterFrom=[{4}]", 
                                i_jobInfo.JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture), submitTime, 
                                i_log.JobIdNumberOnClient.ToString("x8", CultureInfo.InvariantCulture), afterFrom, beforeTo);
                        }
                        else
                        {
                            CDtTracerConstants.Logger.LogError("Except: CompareJobInfo::(Log) Without TrackingID :: i_jobInfo1=[0x{0}] ({1}) / i_jobInfo2=[0x{2}] ({3})  afterFrom=[{4}]", 
                                i_jobInfo.JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture), submitTime, 
                                i_log.JobIdNumberOnClient.ToString("x8", CultureInfo.InvariantCulture), afterFrom, beforeTo);
                        }
                    }
                }
                else
                {
                    // With no period configured, equal non-zero client job numbers are enough to
                    // match.
                    result = true;
                    CDtTracerConstants.Logger.LogComment(2, "CompareJobInfo::(Log) Without TrackingID :: i_jobInfo1=[0x{0}] / i_jobInfo2=[0x{1}]",
                        i_jobInfo.JobIDNumberOnClient.ToString("x8", CultureInfo.InvariantCulture),
                        i_log.JobIdNumberOnClient.ToString("x8", CultureInfo.InvariantCulture));
                }
            }

            return result;
        }

        #endregion
    }
}
