/*
 * Receives raw event packets and keeps only notify operations whose sender matches the monitored
 * IP address. Job-state and fax-result events are turned into JobStatusChangedEvent and
 * FaxResultEvent. EventReceived filters and decodes on the receiving thread, then queues notify
 * onto the dispatcher captured in the constructor, so the rest of the work and both events run on
 * the thread that created the listener. notify walks the decoded event dictionary and hands each
 * recognized event ID to notifyJobStatusChanged or notifyFaxResult. Each of those builds an
 * argument object from the event fields and raises its event only when there are subscribers.
 */
namespace Selnevel.elroVo.JobManager.Trace
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Reflection;
    using System.Net;
    using System.Net.Sockets;
    using System.Globalization;
    using System.Windows.Threading;

    using Selnevel.elroVo.CPCA.Common;
    using Selnevel.elroVo.CPCA.Common.Attribute;
    using Selnevel.elroVo.CPCA.Common.Packet;
    
    using Selnevel.elroVo.CPCA.Common.EventListener;


    /// <summary>
    /// Notify-listener
    /// </summary>
    public class CDtNotifyListener : IEventObserver
    {
        /// <summary>
        /// Status codes that, when present in a job-state event's status list, force the execution
        /// mode to PPAStore.
        /// </summary>
        private const uint STATUS_CODE_PPA_STORE_JOB_CREATING = 0x00030001;
        private const uint STATUS_CODE_PPA_STORE_WITH_SCHEDULED_JOB_CREATING = 0x00030002;

        /// <summary>
        /// Operation ID a decoded packet must carry to be handled as a notify packet.
        /// </summary>
        private const int OPERATION_NOTIFY = 10;
        /// <summary>
        /// Job class values from the events. Print and fax transmission map to job-status events,
        /// while fax transmission and both fax reception classes map to fax results.
        /// </summary>
        private const int CLASS_PRINT = 201;
        private const int CLASS_FAX_TX = 203;
        private const int CLASS_FAX_RX_STORE_NOACT = 204;
        private const int CLASS_FAX_RX_FORWARD = 207;
        /// <summary>
        /// Job state that maps to Completed; every other state becomes Executing.
        /// </summary>
        private const int JOB_STATE_COMPLETED = 9;

        /// <summary>
        /// Offsets and lengths within ClientJobId.JobInfo. Bytes 8 to 15 hold the hex job number,
        /// 16 to 31 the client name and 32 to 47 the machine name, all as ASCII.
        /// </summary>
        private const int CLIENT_JOB_ID_WINDOWS_NUMBER_OFFSET = 8;
        private const int CLIENT_JOB_ID_WINDOWS_NUMBER_LENGTH = 8;
        private const int CLIENT_JOB_ID_CLIENT_NAME_OFFSET = 16;
        private const int CLIENT_JOB_ID_CLIENT_NAME_LENGTH = 16;
        private const int CLIENT_JOB_ID_MACHINE_NAME_OFFSET = 32;
        private const int CLIENT_JOB_ID_MACHINE_NAME_LENGTH = 16;

        /// <summary>
        /// Address whose events are accepted; it stays null when the constructor got null.
        /// </summary>
        private IPAddress m_ipAddress;

        /// <summary>
        /// Dispatcher of the thread that constructed the listener; events are marshalled onto it.
        /// </summary>
        private Dispatcher m_ownerDispatcher;
        
        /// <param name="i_ipAddress"></param>
        public CDtNotifyListener(IPAddress i_ipAddress)
        {
            // A null address only logs and returns, leaving both fields unset.
            if (i_ipAddress == null)
            {
                CDtTracerConstants.Logger.LogComment(2,
                       "i_ipAddress is null at {0}.",
                       MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return;
            }

            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            // Dispatcher.CurrentDispatcher, assigned next, returns or creates the calling thread's
            // dispatcher. The listener should therefore be built on the thread meant to handle its
            // events.
            this.m_ipAddress = i_ipAddress;

            //呼出し元のdipatcherを保持
            this.m_ownerDispatcher = Dispatcher.CurrentDispatcher;
            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// JobStatusChanged event
        /// </summary>
        public event EventHandler<CDtJobStatusEventArgs> JobStatusChangedEvent;

        /// <summary>
        /// FaxResult event
        /// </summary>
        public event EventHandler<CDtFaxResultEventArgs> FaxResultEvent;


        /// <summary>
        /// EventReceived
        /// </summary>
        /// <param name="i_source"></param>
        /// <param name="i_data"></param>
        public void EventReceived(IPEndPoint i_source, byte[] i_data)
        {
            // Every exception is caught and logged here, so the caller never sees a failure. The
            // finally writes the end trace on every exit, including the early returns that come
            // before the start trace.
            try
            {
                if (i_data == null)
                {
                    return;
                }

                string sourceAddress = null;
                // Packets without a source address are dropped, since they cannot be matched to
                // the monitored device.
                if (i_source != null && i_source.Address != null)
                {
                    sourceAddress = i_source.Address.ToString();
                }
                else
                {
                    CDtTracerConstants.Logger.LogComment(2,
                       "Source address is null");
                    return;
                }

                //判別用監視対象アドレスと一致しない時はreturn
                if (!this.m_ipAddress.ToString().Equals(sourceAddress, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Source address =[{0}]", sourceAddress);
                

                
                // The factory picks the packet type from the operation map; a null result means
                // the packet is dropped.
                CpcaPacket packet = CpcaPacketFactory.CreateCpcaPacket(CpcaIdTypeMap.OperationMap, i_data, i_data.Length);
                if (packet == null)
                {
                    CDtTracerConstants.Logger.LogComment(2,
                       "Packet is null.");
                    return;
                }

                // Decode fills the packet's fields from the bytes before OperationId is checked.
                packet.Decode(i_data);

                if (OPERATION_NOTIFY != packet.OperationId)
                {
                    CDtTracerConstants.Logger.LogComment(2,
                        "Invalid Oparation. Not CpcaNotify=[{0}]",
                        packet.OperationId.ToString(CultureInfo.InvariantCulture));
                    return;
                }

                CpcaNotify notifyPacket = (CpcaNotify)packet;

                // 呼出し元スレッドで処理するため、dipatcher経由でイベントを通知する。

                Action showNotification = new Action(() =>
                {
                    this.notify(sourceAddress, notifyPacket);
                });
                // BeginInvoke only queues the work and returns. Exceptions thrown inside notify or
                // by event handlers therefore surface on the dispatcher thread rather than in the
                // catch below, and the end trace is written before the events are raised.
                this.m_ownerDispatcher.BeginInvoke(showNotification);  
            }
            catch (Exception e)
            {
                CDtTracerConstants.Logger.LogErrorException(e);
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// notify
        /// </summary>
        /// <param name="i_sourceAddress"></param>
        /// <param name="i_notifyPacket"></param>
        private void notify(string i_sourceAddress, CpcaNotify i_notifyPacket)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_sourceAddress=[{0}]", i_sourceAddress);
            // Converts the notify payload into a map from event ID to decoded event through the
            // event type map.
            IDictionary<ushort, CpcaAttribute> dictionary = i_notifyPacket.ToDictionary(CpcaIdTypeMap.EventMap);

            foreach (ushort eid in dictionary.Keys)
            {
                // The looked-up type only feeds the trace line below.
                Type eType = CpcaIdTypeMap.EventMap[eid];

                if (eType != null)
                {
                    CDtTracerConstants.Logger.LogComment(2,
                       "EventType=[{0}]", eType.Name);
                }

                 // Only job-state-changed and fax-result event IDs are handled; other events in
                 // the same packet are traced and skipped.
                 if (CpcaEvent00154_ReportJobStateChanged3.ID == eid)
                {
                    this.notifyJobStatusChanged(eid, dictionary);
                }
                 else if (CpcaEvent00054_ReportFaxResult.ID == eid)
                {
                    this.notifyFaxResult(eid, dictionary);
                }
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// notfyJobStatusChanged
        /// </summary>
        /// <param name="i_eventID"></param>
        /// <param name="i_dictionary"></param>
        private void notifyJobStatusChanged(ushort i_eventID, IDictionary<ushort, CpcaAttribute> i_dictionary)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtTracerConstants.Logger.LogLocalFunctionStart(methodName,
                "i_eventID=[{0}]", i_eventID.ToString(CultureInfo.InvariantCulture));
            // Without subscribers the event is not decoded at all.
            if (JobStatusChangedEvent != null)
            {
                CpcaEvent00154_ReportJobStateChanged3 jobStateChanged =
                    i_dictionary[i_eventID] as CpcaEvent00154_ReportJobStateChanged3;

                // An entry that is not a job-state-changed event is ignored.
                if (jobStateChanged != null)
                {
                    CDtJobStatusEventArgs args = new CDtJobStatusEventArgs();
                    CDtJobInfoBase jobInfo = null;

                    // Class picks both the monitor type and the concrete job info. Any other
                    // class, fax reception included, is logged as an error and no event is raised.
                    if (jobStateChanged.Class == CLASS_PRINT)
                    {
                        args.EventType = DtMonitorType.Print;
                        jobInfo = new CDtPrintJobInfo();
                        jobInfo.JobType = DtJobType.Print;
                    }
                    else if (jobStateChanged.Class == CLASS_FAX_TX)
                    {
                        args.EventType = DtMonitorType.FaxSend;
                        jobInfo = new CDtFaxSendJobInfo();
                        jobInfo.JobType = DtJobType.Fax;
                    }
                    else
                    {
                        CDtTracerConstants.Logger.LogError("unknown jobStateChanged.Class.");
                        return;
                    }
                    jobInfo.JobHandle = jobStateChanged.Job;

                    // Extended attributes are optional. Each one present overrides jobInfo's value
                    // only when it is nonzero.
                    if (jobStateChanged.Extended != null && jobStateChanged.Extended.Count > 0)
                    {
                        IDictionary<ushort, Selnevel.elroVo.CPCA.Common.Attribute.CpcaAttribute> extendedAttributes =
                             jobStateChanged.Extended.ToDictionary(Selnevel.elroVo.CPCA.Common.CpcaIdTypeMap.AttributeMap);

                        if (extendedAttributes != null && extendedAttributes.Count > 0)
                        {
                            if (extendedAttributes.ContainsKey(CpcaAtt00197_JobIdNumberOnClient.ID))
                            {
                                CpcaAtt00197_JobIdNumberOnClient idNumberOnClient = (CpcaAtt00197_JobIdNumberOnClient)extendedAttributes[CpcaAtt00197_JobIdNumberOnClient.ID];
                                if (idNumberOnClient != null && idNumberOnClient.Value != 0)
                                {
                                    jobInfo.JobIDNumberOnClient = idNumberOnClient.Value;
                                }
                            }

                            if (extendedAttributes.ContainsKey(CpcaAtt00240_JobStartExecutionMode.ID))
                            {
                                CpcaAtt00240_JobStartExecutionMode attExecutionMode =
                                  (CpcaAtt00240_JobStartExecutionMode)extendedAttributes[CpcaAtt00240_JobStartExecutionMode.ID];

                                if (attExecutionMode != null && attExecutionMode.Value != 0)
                                {
                                    // Raw mode values are translated by
                                    // CDtDeviceJobHandler.GetExecutionMode.
                                    jobInfo.ExecutionMode = CDtDeviceJobHandler.GetExecutionMode(attExecutionMode.Value);
                                }
                            }
                        }
                    }
                    // Runs after the extended attributes, so either status code replaces any
                    // execution mode set above with PPAStore.
                    if (jobStateChanged.StatusCodeList != null && jobStateChanged.StatusCodeList.Count > 0)
                    {
                        if (jobStateChanged.StatusCodeList.Contains(STATUS_CODE_PPA_STORE_JOB_CREATING)
                              || jobStateChanged.StatusCodeList.Contains(STATUS_CODE_PPA_STORE_WITH_SCHEDULED_JOB_CREATING))
                        {
                            jobInfo.ExecutionMode = DtExecutionMode.PPAStore;
                        }
                    }

                    CDtTracerConstants.Logger.LogComment(2,
                        "jobState2.State=[{0}]", 
                        jobStateChanged.State.ToString(CultureInfo.InvariantCulture));
                    if (jobStateChanged.State == JOB_STATE_COMPLETED)
                    {
                        jobInfo.JobState = DtJobState.Completed;
                    }
                    else
                    {
                        jobInfo.JobState = DtJobState.Executing;
                    }

                    if (jobStateChanged.ClientJobId != null
                            && jobStateChanged.ClientJobId.JobInfo != null)
                    {
                        try
                        {
                            // The buffers start zero-filled. A JobInfo shorter than a field leaves
                            // that field's tail as NUL bytes, and bytes past offset 47 are
                            // ignored.
                            byte[] windowsIdBytes = new byte[CLIENT_JOB_ID_WINDOWS_NUMBER_LENGTH];
                            byte[] clientNameBytes = new byte[CLIENT_JOB_ID_CLIENT_NAME_LENGTH];
                            byte[] mechineNameBytes = new byte[CLIENT_JOB_ID_MACHINE_NAME_LENGTH];

                            // Each byte is copied into the buffer whose range contains its index;
                            // the three ranges do not overlap.
                            for (int i = 0; i < jobStateChanged.ClientJobId.JobInfo.Length; i++)
                            {
                                if (i >= CLIENT_JOB_ID_WINDOWS_NUMBER_OFFSET &&
                                    i < CLIENT_JOB_ID_WINDOWS_NUMBER_OFFSET + CLIENT_JOB_ID_WINDOWS_NUMBER_LENGTH)
                                {
                                    windowsIdBytes[i - CLIENT_JOB_ID_WINDOWS_NUMBER_OFFSET] =
                                        jobStateChanged.ClientJobId.JobInfo[i];
                                }

                                if (i >= CLIENT_JOB_ID_CLIENT_NAME_OFFSET &&
                                    i < CLIENT_JOB_ID_CLIENT_NAME_OFFSET + CLIENT_JOB_ID_CLIENT_NAME_LENGTH)
                                {
                                    clientNameBytes[i - CLIENT_JOB_ID_CLIENT_NAME_OFFSET] =
                                         jobStateChanged.ClientJobId.JobInfo[i];
                                }

                                if (i >= CLIENT_JOB_ID_MACHINE_NAME_OFFSET &&
                                   i < CLIENT_JOB_ID_MACHINE_NAME_OFFSET + CLIENT_JOB_ID_MACHINE_NAME_LENGTH)
                                {
                                    mechineNameBytes[i - CLIENT_JOB_ID_MACHINE_NAME_OFFSET] =
                                        jobStateChanged.ClientJobId.JobInfo[i];
                                }
                            }

                            // TrimEnd(new char[1]) strips trailing NUL characters. The job number
                            // is ASCII hex, so the bytes "0000001A" parse to 26. If the field is
                            // all NULs the string is empty and int.Parse throws; PrintClient and
                            // MachineName then stay unset, since they are assigned after it.
                            string windowsIdString = Encoding.ASCII.GetString(windowsIdBytes).TrimEnd(new char[1]);
                            jobInfo.WindowsJobID = int.Parse(windowsIdString, NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                            jobInfo.PrintClient = Encoding.ASCII.GetString(clientNameBytes).TrimEnd(new char[1]);
                            jobInfo.MachineName = Encoding.ASCII.GetString(mechineNameBytes).TrimEnd(new char[1]);
                        }
                        catch (Exception e)
                        {
                            // A failure here is only traced, and the event is still raised with
                            // whatever fields were already set.
                            CDtTracerConstants.Logger.LogComment(2,
                                "Failed to handle ClientJobId. [{0}] at {1}", e.Message, methodName);
                        }
                    }
                    
                    CDtTracerConstants.Logger.LogComment(
                        2,
                        "{0}::: ::: jobInfo=[{1}]",
                        methodName,
                        jobInfo.ToFullString());
                    // Each event carries exactly one job.
                    args.SetJobs(new List<CDtJobInfoBase>() { jobInfo });
                    // Handlers run synchronously on the dispatcher thread, and an exception from
                    // one propagates out of notify.
                    this.JobStatusChangedEvent(this, args);
                }
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(methodName);
        }

        /// <summary>
        /// notifyFaxResult
        /// </summary>
        /// <param name="i_eventID"></param>
        /// <param name="i_dictionary"></param>
        private void notifyFaxResult(ushort i_eventID, IDictionary<ushort, CpcaAttribute> i_dictionary)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
               "i_eventID=[{0}]", i_eventID.ToString(CultureInfo.InvariantCulture));
            // As for job states, nothing is decoded when no handler is subscribed.
            if (FaxResultEvent != null)
            {
                CDtFaxResultEventArgs args = new CDtFaxResultEventArgs();
                CpcaEvent00054_ReportFaxResult faxResult = i_dictionary[i_eventID] as CpcaEvent00054_ReportFaxResult;
                if (faxResult != null)
                {
                    // Fax transmission maps to FaxSend and both reception classes map to
                    // FaxRecieve. Any other class, print included, is traced and dropped without
                    // raising the event.
                    if (faxResult.Class == CLASS_FAX_TX)
                    {
                        args.EventType = DtMonitorType.FaxSend;
                    }
                    else if (faxResult.Class == CLASS_FAX_RX_STORE_NOACT
                           || faxResult.Class == CLASS_FAX_RX_FORWARD)
                    {
                        args.EventType = DtMonitorType.FaxRecieve;
                    }
                    else
                    {
                        CDtTracerConstants.Logger.LogComment(2,
                        "Not notification target. faxResult.Class=[{0}]", faxResult.Class.ToString(CultureInfo.InvariantCulture));
                        return;
                    }

                    CDtFaxCommInfo commInfo = new CDtFaxCommInfo();
                    commInfo.DialData = faxResult.DestinationNo;

                    // A missing start date leaves CommTime unset. A present one always sets Time
                    // and CommTime, even if converting it to DateTime fails.
                    if (faxResult.StartDate != null)
                    {
                        CDtFaxCommTime commTime = new CDtFaxCommTime();
                        try
                        {
                            commTime.StartTime = faxResult.StartDate.DateTime;
                        }
                        catch (Exception e)
                        {
                            string log = string.Format(CultureInfo.InvariantCulture,
                                "Failed to get StartDate.DateTime.[{0}] at {1}",
                                e.Message, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                            // The type test is exact, so only these two types, and not types
                            // derived from them, are traced as comments; any other failure is
                            // logged as an error. In both cases processing continues with
                            // StartTime left at its default.
                            if (e.GetType() == typeof(InvalidOperationException) || e.GetType() == typeof(ArgumentOutOfRangeException))
                            {
                                CDtTracerConstants.Logger.LogComment(2, log);
                            }
                            else
                            {
                                CDtTracerConstants.Logger.LogError(log);
                            }
                        }
                        commTime.Time = faxResult.Time;
                        commInfo.CommTime = commTime;
                    }

                    // Same handling as the start date; on failure RecieveTime stays at its
                    // default.
                    if (faxResult.ReceiveTime != null)
                    {
                        try
                        {
                            commInfo.RecieveTime = faxResult.ReceiveTime.DateTime;
                        }
                        catch (Exception e)
                        {
                            string log = string.Format(CultureInfo.InvariantCulture,
                                "Failed to get ReceiveTime.DateTime.[{0}] at {1}",
                                e.Message, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                            if (e.GetType() == typeof(InvalidOperationException) || e.GetType() == typeof(ArgumentOutOfRangeException))
                            {
                                CDtTracerConstants.Logger.LogComment(2, log);
                            }
                            else
                            {
                                CDtTracerConstants.Logger.LogError(log);
                            }
                        }
                    }

                    // 処理完了通知結果
                    // 0 : 正常終了,
                    // 99: キャンセル終了,
                    // 995:リモートまでのジョブ情報送信成功後のキャンセル終了, 
                    // その他：不正終了
                    if (faxResult.ErrCode == 99 || faxResult.ErrCode == 995)
                    {
                        commInfo.CommState = DtFaxCommState.CancelEnd;
                    }
                    else if (faxResult.ErrCode != 0)
                    {
                        commInfo.CommState = DtFaxCommState.ErrorEnd;
                    }
                    else
                    {
                        commInfo.CommState = DtFaxCommState.NormalEnd;
                    }
                    // The raw code is kept as text alongside the three-way mapping above; for
                    // example, 995 becomes CancelEnd with StatusDetail "995".
                    commInfo.StatusDetail = faxResult.ErrCode.ToString(CultureInfo.InvariantCulture);
                    commInfo.CompletedPages = faxResult.TotalPage;
                    commInfo.FaxProtocol = faxResult.Protocol;
                    // Only the value 1 counts as a redial; any other value gives false.
                    if (faxResult.Redial == 1)
                    {
                        
                        commInfo.Redial = true;
                    }
                    else
                    {
                        commInfo.Redial = false;
                    }
                    CDtTracerConstants.Logger.LogComment(2,
                        "commInfo=[{0}]", commInfo.ToString());

                    // The job handle and client job number come straight from the event; the
                    // device address is only traced.
                    args.JobHandle = faxResult.Job;
                    args.JobIDNumberOnClient = faxResult.JobIdentifier;
                    args.SetCommInfo(new List<CDtFaxCommInfo>() { commInfo });
                    CDtTracerConstants.Logger.LogComment(2,
                        "m_ipAddress=[{0}]", m_ipAddress.ToString());

                    // Raised synchronously on the dispatcher thread with exactly one comm info
                    // entry.
                    this.FaxResultEvent(this, args);
                }
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
    }
}
