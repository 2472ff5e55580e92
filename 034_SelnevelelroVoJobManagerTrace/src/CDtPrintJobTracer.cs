using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Threading;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Printing JOB tracer class.
    /// </summary>
    public class CDtPrintJobTracer : CDtJobTracerBase
    {
        #region Private Member
        /// <summary>
        /// Level used for every debug comment this class writes.
        /// </summary>
        private const UInt32 LOG_LEVEL_DEBUG = 2;
        private CDtDeviceJobHandler         m_deviceJobHandler        = null;
        private CDtDeviceLogHandler<CDtPrintLog>       m_deviceLogHandler        = null;
        private Int32 m_compactJobFullNumber = 30;
        #endregion Private Member


        #region Public Property
        /// <summary>
        /// Exposes the fixed value 30 to the base class. The job-full check in TraceDeviceJob
        /// compares against GetJobFullNumber, not against this member directly.
        /// </summary>
        protected override Int32 CompactJobFullNumber { get { return m_compactJobFullNumber; } }
        #endregion Public Property


        #region Contructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_printerName">Printer name registerd in Windows, not queue name.</param>
        /// <param name="i_dispatcher">Thread Dispatcher.</param>
        /// <param name="i_compactDeviceIncludeNames">Compact device include names.</param>
        public CDtPrintJobTracer(String i_printerName, Dispatcher i_dispatcher, IList<String> i_compactDeviceIncludeNames)
            : base(i_printerName, i_dispatcher, i_compactDeviceIncludeNames)
        {
            CDtTracerConstants.Logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +MethodInfo.GetCurrentMethod().Name,
                "i_printerName=[{0}]", i_printerName);

            // initialize resolves the printer name to an IP address and builds the job and log
            // handlers. A name whose address does not parse makes it throw FormatException out of
            // this constructor.
            this.initialize();

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_ipAddress">IP address of printing device</param>
        /// <param name="i_dispatcher">Thread Dispatcher.</param>
        /// <param name="i_compactDeviceIncludeNames">Compact device include names.</param>
        public CDtPrintJobTracer(IPAddress i_ipAddress, Dispatcher i_dispatcher, IList<String> i_compactDeviceIncludeNames)
            : base(i_ipAddress, i_dispatcher, i_compactDeviceIncludeNames)
        {
            // With a null address the method returns before initialize, so the handlers stay null
            // until a later SubmitTrackingJob runs initialize.
            if (i_ipAddress == null)
            {
                CDtTracerConstants.Logger.LogError(
                    "i_ipAddress == null at {0}",
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                "i_ipAddress=[{0}]", i_ipAddress.ToString());

            // If PrinterName is empty, initialize takes its else branch and builds each missing
            // handler from DeviceAddress.
            this.initialize();
            
            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }
        #endregion Constructor


        #region Public Methods

        /// <summary>
        /// Submit traking JOB.
        /// </summary>
        /// <Remarks>
        /// Use for Full [ upate all JOB information(List<CDtJobInfoBase>) ] / End [ clear JOB info collections ] mode.
        /// </Remarks>
        /// <param name="i_jobInfo">CJobInfo</param>
        public void SubmitTrackingJob(CDtJobInfoBase i_jobInfo)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

            // Passes isUpdate false, which is the full-update mode described above.
            this.SubmitTrackingJob(i_jobInfo, false);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Submit traking JOB.
        /// </summary>
        /// <Remarks>
        /// Use for Update [ only update existing information in specific JOB information(List<CDtJobInfoBase>) ] / End [ clear JOB info collections ] mode.
        /// </Remarks>
        /// <param name="i_jobInfo">CJobInfo</param>
        /// <param name="i_isUpdate">Updatabble or not. if true, information is only updated if JOB exists else does nothing.</param>
        public void SubmitTrackingJob(CDtJobInfoBase i_jobInfo, Boolean i_isUpdate)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

            // Invalid mode is always off on this path.
            this.SubmitTrackingJob(i_jobInfo, i_isUpdate, false);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Submit traking JOB.
        /// </summary>
        /// <Remarks>
        /// Use for PPA Store.
        /// </Remarks>
        /// <param name="i_jobInfo">CJobInfo</param>
        /// <param name="i_isUpdate">Updatabble or not. if true, information is only updated if JOB exists else does nothing.</param>
        /// <param name="i_isInvalid">Invalid mode.</param>
        public void SubmitTrackingJob(CDtJobInfoBase i_jobInfo, Boolean i_isUpdate, Boolean i_isInvalid)
        {
            // A null job is only logged; nothing is initialized or submitted.
            if (i_jobInfo == null)
            {
                CDtTracerConstants.Logger.LogComment(
                    LOG_LEVEL_DEBUG, "i_jobInfo is null.");
                return;
            }

            // initialize runs on every submit. If the printer name now resolves to another
            // address, the handlers are rebuilt and option parameters reset before the job is
            // handed on.
            CDtTracerConstants.Logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                "i_isUpdate=[{0}]", i_isUpdate.ToString());

            // Initialize member if not.
            this.initialize();

            // SubmittTrackingJob, spelled with two t's, is a separate member. Calling
            // SubmitTrackingJob here instead would recurse into this overload.
            this.SubmittTrackingJob(i_jobInfo, i_isUpdate, i_isInvalid);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Cancel Job.
        /// </summary>
        /// <param name="i_printerName">Printer name registerd in Windows, not queue name.</param>
        public void CancelJob(String i_printerName)
        {
            // Null and empty names both return without cancelling anything.
            if (String.IsNullOrEmpty(i_printerName) == true)
            {
                CDtTracerConstants.Logger.LogComment(
                    LOG_LEVEL_DEBUG, "i_printerName is null.");
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                "i_printerName=[{0}]", i_printerName);

            this.CancelTrackingJob(i_printerName);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }


        /// <summary>
        /// Cancel Job.
        /// </summary>
        /// <param name="i_jobInfo">Job information.</param>
        public void CancelJob(CDtJobInfoBase i_jobInfo)
        {
            if (i_jobInfo == null)
            {
                CDtTracerConstants.Logger.LogComment(
                    LOG_LEVEL_DEBUG, "i_jobInfo is null.");
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

            this.CancelTrackingJob(i_jobInfo);

            CDtTracerConstants.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }
        #endregion Public Methods
        /// <summary>
        /// Verify support or not.
        /// </summary>
        /// <returns>true if support, false if not support, 
        /// null if cannot judge even to communicate to device - e.g. device cannot be connected.</returns>
        protected override Nullable<Boolean> VerifyLogSupport()
        {
            // In CRN audit log, unsupportted option was "AdditionalInformation"
            // So do nothing for logic of print.
            return true;
        }

        /// <summary>
        /// Trace Server Spooler Job information
        /// </summary>
        /// <param name="i_trackingJobList">Tracking job information list.</param>
        protected override void TraceSpoolerJob(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // Get Spooler job information
            CDtSpoolerJobHandler.TraceSpooler(i_trackingJobList);
        }

        /// <summary>
        /// Trace device Job information
        /// </summary>
        /// <param name="i_trackingJobList">Tracking job information list.</param>
        /// <param name="i_isJobFull">Tracking job full or not.</param>
        /// <param name="i_compactDeviceIncludeNames">Compact device include names</param>
        /// <returns>Support or not.</returns>
        protected override Boolean TraceDeviceJob(IList<CDtJobInfoBase> i_trackingJobList, ref Boolean i_isJobFull, IList<String> i_compactDeviceIncludeNames)
        {
            // Stays true unless GetActivePrintJob clears it, so the early returns for an empty
            // list report support.
            Boolean isSupport = true;

            // No JOB on scanning list.
            if (i_trackingJobList == null || i_trackingJobList.Count == 0)
            {
                return isSupport;
            }

            // Get active job from tracker list.
            List<CDtJobInfoBase> trackingJobInfo = (i_trackingJobList as List<CDtJobInfoBase>);
            List<CDtJobInfoBase> sendingJobInfo = null;
            // The cast succeeds only for a List<CDtJobInfoBase>. Any other IList gives null here,
            // and the method returns as if no job were pending.
            if (trackingJobInfo != null)
            {
                // The device is queried only while some job's transfer is incomplete. If every
                // transfer is complete, the device is not contacted.
                sendingJobInfo = trackingJobInfo.FindAll(job => (job.TransferComplete == false));
            }
            // No JOB on scanning list.
            if (sendingJobInfo == null || sendingJobInfo.Count == 0)
            {
                return isSupport;
            }

            String currentMethodName = MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name;

            CDtTracerConstants.Logger.LogLocalFunctionStart(
                currentMethodName);

            IList<CDtJobInfoBase> activeJobList = null;

            Boolean isUnicodeCharacterSupport  = OptionParameter.IsSupportUnicode();
            // isSupport is passed by ref so the handler can clear it. A false value triggers the
            // error path further down.
            activeJobList = this.m_deviceJobHandler.GetActivePrintJob(isUnicodeCharacterSupport, ref isSupport);

            // Both loops below cast each element to CDtPrintJobInfo. Any other CDtJobInfoBase
            // subtype in either list throws InvalidCastException.
            if (activeJobList != null)
            {
                // Only sets the ref flag and never clears it, so the caller decides when it
                // resets. Matching still runs when the list is over the limit.
                if (activeJobList.Count > this.GetJobFullNumber(i_compactDeviceIncludeNames))
                {
                    i_isJobFull = true;

                    CDtTracerConstants.Logger.LogError(
                        "activeJobList.Count > {0}",
                        this.GetJobFullNumber(i_compactDeviceIncludeNames));
                }

                // Get active JOB information.
                foreach (CDtPrintJobInfo deviceActiveJob in activeJobList)
                {
                    CDtTracerConstants.Logger.LogComment(
                                LOG_LEVEL_DEBUG, "{0}::: Active Job ::: jobInfo=[{1}]",
                                currentMethodName, deviceActiveJob.ToFullString());

                    // Check if active job are same as traking job.
                    foreach (CDtPrintJobInfo trackingJob in i_trackingJobList)
                    {
                        // The inner loop walks the whole tracking list, not only jobs still
                        // transferring. A device job can therefore refresh a job whose transfer is
                        // complete, and it may match more than one tracking job.
                        if (CompareJobInfo(trackingJob, deviceActiveJob) == true)
                        {
                            // Same JOB

                            // Update the factors from Active JOB info. (User control at RPC trace thread.)
                            if (deviceActiveJob.JobState > trackingJob.JobState)
                            {
                                // State only moves forward, by enum order. DtJobState values must
                                // stay declared in progress order, or a device report could move a
                                // job backwards or be ignored.
                                trackingJob.JobState = deviceActiveJob.JobState;
                            }
                            // Zero is treated as absent and never overwrites a stored handle. The
                            // same rule applies to the client job ID below.
                            if (deviceActiveJob.JobHandle != 0)
                            {
                                trackingJob.JobHandle = deviceActiveJob.JobHandle;
                            }
                            if (deviceActiveJob.JobIDNumberOnClient != 0)
                            {
                                trackingJob.JobIDNumberOnClient = deviceActiveJob.JobIDNumberOnClient;
                            }
                            // A tracking job set to PPAStore keeps that mode. Otherwise any known
                            // device mode replaces the tracked one.
                            if (deviceActiveJob.ExecutionMode != DtExecutionMode.None && trackingJob.ExecutionMode != DtExecutionMode.PPAStore)
                            {
                                trackingJob.ExecutionMode = deviceActiveJob.ExecutionMode;
                            }

                            // Conditions that can update Jobname. 
                            if (CanReplaceJobName(trackingJob.JobName, deviceActiveJob.JobName))
                            {
                                trackingJob.JobName = deviceActiveJob.JobName;
                            }


                            // Only can be set true, never set false.
                            // MFP in charge can keep status that executing. (State that, printter delivered JOB completely, and waiting for MFP's access.)
                            trackingJob.IsSent = true;
                            // Unlike IsSent, IsHeld follows the device on every match and can
                            // return to false.
                            trackingJob.IsHeld = deviceActiveJob.IsHeld;

                            CDtTracerConstants.Logger.LogComment(
                                        LOG_LEVEL_DEBUG, "{0}::: ==> Tracking ::: jobInfo=[{1}]",
                                        currentMethodName, trackingJob.ToFullString());
                        }
                    }
                }
            }

            // Each job already sent is closed as ErrorEnd, even one whose transfer is complete.
            // Jobs not yet sent are left untouched.
            if (isSupport == false)
            {
                // Do not support operation.
                CDtTracerConstants.Logger.LogError("Device do not support operation !!!");
                // Error JOB even appeared as Completed, should be judged as JOB is failed.
                // Need complete state because MFP request EndDocPrint after this.
                foreach (CDtPrintJobInfo trackingJob in i_trackingJobList)
                {
                    if (trackingJob.IsSent == true)
                    {
                        // DtJob Completed 
                        trackingJob.JobState = DtJobState.Completed;
                        // DtJob completion state [ ErrorEnd ]
                        trackingJob.JobCompleteState = DtJobCompleteState.ErrorEnd;
                        // Current time as  DtJob completion time.
                        trackingJob.JobCompleteTime = DateTime.Now;

                        CDtTracerConstants.Logger.LogComment(
                            LOG_LEVEL_DEBUG, "{0}::: Device Not Supported. ::: jobInfo=[{1}]",
                            currentMethodName, trackingJob.ToFullString());
                    }
                }
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(
                currentMethodName,
                "isSupport=[{0}], i_isJobFull=[{1}]", isSupport.ToString(), i_isJobFull.ToString());

            return isSupport;
        }

        /// <summary>
        /// Trace device log information.
        /// </summary>
        /// <param name="i_trackingJobList">Tracking job information list.</param>
        protected override void TraceDeviceLog(IList<CDtJobInfoBase> i_trackingJobList)
        {
            // No JOB on scanning list.
            if (i_trackingJobList == null || i_trackingJobList.Count == 0)
            {
                return;
            }

            // Get sending or staus change job from tracker list.
            List<CDtJobInfoBase> trackingJobInfo = (i_trackingJobList as List<CDtJobInfoBase>);
            List<CDtJobInfoBase> sendingOrChangeStatusOrCancelFromOutside = null;
            if (trackingJobInfo != null)
            {
                sendingOrChangeStatusOrCancelFromOutside = trackingJobInfo.FindAll(job => (job.TransferComplete == false));
            }
            // No JOB on scanning list.
            if (sendingOrChangeStatusOrCancelFromOutside == null || sendingOrChangeStatusOrCancelFromOutside.Count == 0)
            {
                return;
            }

            Boolean isHasTargetJob = false;
            // One Completed or Printing job anywhere in the list is enough to fetch the log for
            // all jobs.
            foreach (CDtPrintJobInfo targetJob in i_trackingJobList)
            {
                // Print data which Spooler Monitor sent to the printer driver has been completed,
                // but DtJob state of some model has not be reflected in OM information yet.
                // Therefore, in this case, since DtJob information on MFP is needed to be confirmed,
                // DtJob state becomes Printing tentatively.
                if (targetJob.JobState == DtJobState.Completed || targetJob.JobState == DtJobState.Executing)
                {
                    isHasTargetJob = true;
                    break;
                }
            }

            // No change for check
            if (isHasTargetJob == false)
            {
                return;
            }

            String currentMethodName = MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name;

            CDtTracerConstants.Logger.LogLocalFunctionStart(
                currentMethodName);

            Boolean isAllInfoFilled = true;

            List<CDtPrintLog> printLogs = null;
            try
            {
                // It's better to get log after finish getting Job info
                Boolean isUnicodeCharacterSupport = OptionParameter.IsSupportUnicode();
                printLogs = this.m_deviceLogHandler.GetLog(isUnicodeCharacterSupport) as List<CDtPrintLog>;
            }
            catch (Exception)
            {
                // On failure, Completed jobs drop back to Executing with IsSent true, so a later
                // pass reads the log for them again. Printing jobs are left unchanged, and the
                // exception still propagates.
                foreach (CDtPrintJobInfo trackingJob in i_trackingJobList)
                {
                    // Failed to acquire Log of printer. return DtJob state to original .
                    if (trackingJob.JobState == DtJobState.Completed)
                    {
                        trackingJob.IsSent = true;
                        trackingJob.JobState = DtJobState.Executing;
                    }
                }

                throw;
            }

            // A null log does not stop processing. Completed jobs below then fall back to
            // Executing, and the log pointer is moved back.
            if (printLogs == null)
            {
                CDtTracerConstants.Logger.LogComment(
                    LOG_LEVEL_DEBUG, "printLogs is null");
            }
            else
            {
                CDtTracerConstants.Logger.LogComment(
                    LOG_LEVEL_DEBUG, "printLogs.Count=[{0}]",
                    printLogs.Count.ToString(CultureInfo.InvariantCulture));

                // Logs taken should be oldest -> latest
                // But it's wrong for 
                // CSRA devices, do not know how about proto_MFP1, 2 devices
                printLogs.Reverse();
            }

            foreach (CDtPrintJobInfo trackingJob in i_trackingJobList)
            {
                // DtJob Complet_ed Write back PC's logs end
                if (trackingJob.JobState == DtJobState.Completed ||
                    // Since it's sometimes impossible to detect [Completed], detect JOB state at Printing, and try to overwrite by Logs.
                    // No problemes confirmed for the moment.
                    trackingJob.JobState == DtJobState.Executing)
                {

                    // Get from the new JOB to the old.
                    Boolean isTakeLog = false;
                    if (printLogs != null && printLogs.Count > 0)
                    {
                        foreach (CDtPrintLog log in printLogs)
                        {
                            // A match writes its status and time even when they are unusable. The
                            // search then continues to older entries, which may overwrite them. An
                            // entry counts only when the status is not Unkown and the time is not
                            // MinValue; None counts.
                            if (compareJobInfo(trackingJob, log) == true)
                            {
                                trackingJob.JobCompleteState = convertJobCompleteState(log.Status);
                                trackingJob.JobCompleteTime = log.JobTimeAtCompleted;

                                trackingJob.IsSent = true;

                                // Conditions that can update Jobname. 
                                if (CanReplaceJobName(trackingJob.JobName, log.JobName))
                                {
                                    trackingJob.JobName = log.JobName;
                                }

                                CDtTracerConstants.Logger.LogComment(
                                    LOG_LEVEL_DEBUG, "{0}::: ::: jobInfo=[{1}]",
                                    currentMethodName, trackingJob.ToFullString());

                                // Completed
                                if (trackingJob.JobCompleteState != DtJobCompleteState.Unkown &&
                                    trackingJob.JobCompleteTime != DateTime.MinValue)
                                {
                                    isTakeLog = true;
                                    break;
                                }
                            }
                        }
                    }

                    // A Completed job with no usable entry goes back to Executing. A Printing job
                    // with no entry stays Printing, and a Printing job with a usable entry becomes
                    // Completed.
                    if (trackingJob.JobState == DtJobState.Completed &&
                        isTakeLog == false)
                    {
                        trackingJob.JobState = DtJobState.Executing;
                        isAllInfoFilled = false;
                        CDtTracerConstants.Logger.LogError("Not filled=[{0}] / [{1}]",
                            trackingJob.WindowsJobID.ToString(CultureInfo.InvariantCulture),
                            trackingJob.JobSubmittedTime.ToString());
                    }
                    else if (isTakeLog == true)
                    {
                        trackingJob.JobState = DtJobState.Completed;
                    }
                }
            }

            if (isAllInfoFilled == false)
            {
                // Called once whenever any Completed job lacked a usable entry, even if other jobs
                // were matched in this pass.
                this.m_deviceLogHandler.BackToPreviousPointer();
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(
                currentMethodName,
                "filled=[{0}]", isAllInfoFilled.ToString());
        }
        /// <summary>
        /// Writes one debug line per tracked job, and nothing when the list is null or empty.
        /// </summary>
        protected override void LogCommentTrackingJobInfo()
        {
            if (this.TrackingJobList != null && this.TrackingJobList.Count > 0)
            {
                foreach (CDtJobInfoBase trackingJob in this.TrackingJobList)
                {
                    CDtTracerConstants.Logger.LogComment(LOG_LEVEL_DEBUG, "::: ::: jobInfo=[{0}]", trackingJob.ToFullString());
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Initialize member information from printer name, if not initialized. 
        /// </summary>
        private void initialize()
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Set Monitor type to Print
                this.MonitorType = DtMonitorType.Print;

                // With a printer name, the address is resolved again on every call. Without one,
                // each handler is built only once, from the existing DeviceAddress.
                if (String.IsNullOrEmpty(this.PrinterName) == false)
                {
                    // Get device IP address for printer name.
                    String deviceIP = CDtTracerUtility.GetIPAddress(this.PrinterName);
                    IPAddress deviceAddress = null;

                    // TryParse fails on null or unparsable text. The FormatException reaches the
                    // caller of the constructor or of SubmitTrackingJob.
                    if (IPAddress.TryParse(deviceIP, out deviceAddress) == false)
                    {
                        throw new FormatException(
                            String.Format(
                            CultureInfo.InvariantCulture,
                            "Invalid IPAddress - Printer:[{0}], IPAddress:[{1}]",
                            this.PrinterName,
                            deviceIP));
                    }

                    // When the address is unchanged, the existing handlers and option parameters
                    // are kept. Only a changed address rebuilds them.
                    if (this.DeviceAddress != null && this.DeviceAddress.Equals(deviceAddress) == true)
                    {
                        // Nothing to do.
                        return;
                    }

                    // Generate device dependent classes.
                    this.DeviceAddress = deviceAddress;

                    // Both handlers are replaced together so they always target the same address.
                    // Option parameters are reset afterwards because they were set for the
                    // previous address.
                    m_deviceJobHandler = new CDtDeviceJobHandler(this.DeviceAddress);
                    m_deviceLogHandler = new CDtDeviceLogHandler<CDtPrintLog>(this.DeviceAddress);

                    // Reset each protocol option.
                    this.ReserOptionParameter();
                }
                else
                {
                    // Each handler is created only if missing. On this path a later change of
                    // DeviceAddress does not rebuild them.
                    if (m_deviceJobHandler == null)
                    {
                        m_deviceJobHandler = new CDtDeviceJobHandler(this.DeviceAddress);
                    }
                    if (m_deviceLogHandler == null)
                    {
                        m_deviceLogHandler = new CDtDeviceLogHandler<CDtPrintLog>(this.DeviceAddress);
                    }
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Compare JOB info.
        /// </summary>
        /// <param name="i_jobInfo">Job information.</param>
        /// <param name="i_log">PL-Agent log information.</param>
        /// <returns>Result.</returns>
        private static Boolean compareJobInfo(CDtJobInfoBase i_jobInfo, CDtPrintLog i_log)
        {
            // Compare two JOB
            // by - Machine name.
            //      Print client name. [ means client name for the printter driver. ]
            //      Job owner
            //      Windows Job ID. [ comes ONLY from RPC ]
            //      Job submittion time on Client. [ comes ONLY from RPC ]
            //      ID number on client. [ comes from SNMP and RPC ]
            // Use same or not.
            return CDtJobTracerBase.CompareJobs(i_jobInfo,
                        i_log.MachineName,
                        i_log.PrintClient,
                        i_log.JobOwner,
                        i_log.WindowsJobID,
                        i_log.JobSubmissionTimeOnClient,
                        i_log.JobIdNumberOnClient);
        }

        /// <summary>
        /// Convert log information of JOB completion state.
        /// </summary>
        /// <param name="i_value">Job completion state.</param>
        /// <returns>Job completion state.</returns>
        private static DtJobCompleteState convertJobCompleteState(Byte i_value)
        {
            // Maps a log status byte to a completion result. 0 gives None, which still counts as
            // usable in TraceDeviceLog. Any unlisted value gives Unkown, so the search moves to an
            // older entry. For example, 22 gives CancelEnd and 4 gives Unkown.
            CDtTracerConstants.Logger.LogLocalFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

            // Since result of JOB, not just it's state - Completed or not.
            DtJobCompleteState completeState = DtJobCompleteState.None;

            // Each value belongs to exactly one group, and order within a group does not matter. A
            // new code must go into one group only, since duplicate case labels do not compile.
            switch (i_value)
            {
                case 0:
                    completeState = DtJobCompleteState.None;
                    break;

                case 1:
                case 18:
                case 2:
                case 28:
                case 29:
                case 30:
                    completeState = DtJobCompleteState.NormalEnd;
                    break;

                case 6:
                case 22:
                case 24:
                    completeState = DtJobCompleteState.CancelEnd;
                    break;

                case 3:
                case 17:
                case 19:
                case 16:
                case 13:
                case 20:
                case 21:
                case 23:
                case 25:
                case 26:
                case 27:
                    completeState = DtJobCompleteState.ErrorEnd;
                    break;

                default:
                    completeState = DtJobCompleteState.Unkown;
                    break;
            }

            CDtTracerConstants.Logger.LogLocalFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                "i_value=[{0}], completeState=[{1}]",
                i_value.ToString(CultureInfo.InvariantCulture),
                completeState.ToString());

            return completeState;
        }
        #endregion Private Methods
    }
}
