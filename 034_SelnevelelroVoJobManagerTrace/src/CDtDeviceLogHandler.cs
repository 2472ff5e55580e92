/*
 * Reads log records from a network device over CPCA and turns them into typed entries of T through
 * CDtLogResource<T>. Setup finds the device's LOG-class objects over UDP, keeps the one whose log
 * type matches T, and fetches its write pointer and record layout. executeAcquireRecords2 reserves
 * a session, reads records over TCP in batches of at most MAX_READ_RECORDS, releases the
 * reservation, and hands the records to logBuild. GetLog reads incrementally through the shared
 * m_LogReasource, whose read, write and previous pointers move together, and BackToPreviousPointer
 * rewinds them. GetLogWithinPeriod instead builds a fresh resource each call and walks backward
 * from the newest record.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Packet;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// T selects which device log is read: CDtFaxLog keeps only FAX_REPORT logs and CDtPrintLog
    /// keeps only print Job logs. Any other type gets no type filter, so every log object that
    /// returns record info is passed to the resource.
    /// </summary>
    public class CDtDeviceLogHandler<T>
    {
        /// <summary>
        /// 一度に取得可能なレコード数<para/>
        /// This value needs to be under 128.
        /// </summary>
        private const uint MAX_READ_RECORDS = 32;

        /// <summary>
        /// Target of every UDP request, reservation and TCP record read this handler makes.
        /// </summary>
        private IPAddress m_ipAddress;

        /// <summary>
        /// 初回にResourceを作成してから、保持し続ける。
        /// （サイズが大きくなるので、必要が無くなれば削除する。）
        /// </summary>
        private CDtLogResource<T> m_LogReasource;

        /// <summary>
        /// True makes GetLog hand back the resource's own accumulating list. False makes it hand
        /// back a copy and empty the resource list, so each call returns only new entries.
        /// </summary>
        private bool m_isKeepLogs = true;

        /// <summary>
        /// constructor
        /// </summary>
        public CDtDeviceLogHandler(IPAddress i_ipAddress)
         : this(i_ipAddress, true)
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public CDtDeviceLogHandler(IPAddress i_ipAddress, bool i_isKeepLogs)
        {
            // When logs are not kept, this constructor talks to the device at once and can throw
            // InvalidOperationException from setup.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            m_ipAddress = i_ipAddress;
            m_isKeepLogs = i_isKeepLogs;

            // Moving ReadPointer to the write pointer skips the records already on the device, so
            // the first GetLog returns only records written after construction.
            if (!m_isKeepLogs)
            {
                this.prepareLogResource();

                // 作成直後のログはDevice側にユーザーが残したものなので、ReadPointerをセットし直す
                m_LogReasource.ReadPointer = m_LogReasource.WritePointer;

                // Copying the pointer into PreviousReadPointer keeps BackToPreviousPointer from
                // rewinding to before the construction point.
                m_LogReasource.PreviousReadPointer = m_LogReasource.ReadPointer;
            }

            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// confirmLogUpdated creates or refreshes the resource and sets IsUpdated. Records are read
        /// only when it reports new data, and logBuild then moves ReadPointer up to WritePointer,
        /// so the next call starts after them. With logs kept, the returned list is the live list
        /// that later calls keep changing.
        /// </summary>
        public IList<T> GetLog(bool i_unicode)
        {
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_unicode=[{0}]", i_unicode.ToString());

                this.confirmLogUpdated();

                // On the very first call IsUpdated is forced true, so everything the resource
                // selects through StartRecord and ReadCount is read.
                if (m_LogReasource.IsUpdated)
                {
                    // 更新前のログも残したまま、追加していき、保持する。
                    executeAcquireRecords2(m_ipAddress, m_LogReasource, m_LogReasource.StartRecord, m_LogReasource.ReadCount, i_unicode);
                }

                if (m_isKeepLogs)
                {
                    return m_LogReasource.Logs;
                }
                else
                {
                    // The copy is taken before Clear, so the caller's list keeps this batch while
                    // the resource starts empty for the next call.
                    List<T> returnList = new List<T>(m_LogReasource.Logs);
                    m_LogReasource.Logs.Clear();

                    return returnList;
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Each call starts from a new resource, so the read pointer and logs of GetLog are
        /// untouched. Records are read in windows of up to 32, newest first, down to the oldest
        /// record still kept. For fax logs the walk stops early after any window in which some
        /// accumulated entry ended before i_baseTime. For print logs the walk always reaches the
        /// oldest record. The result is the Logs of that temporary resource.
        /// </summary>
        public IList<T> GetLogWithinPeriod(DateTime i_baseTime, bool i_unicode)
        {
            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_baseTime=[{0}], i_unicode=[{1}]", i_baseTime.ToString(), i_unicode.ToString());

                CDtLogResource<T> logResource = prepareLogResource(m_ipAddress);

                uint maxGetCount = MAX_READ_RECORDS;
                // Oldest record number still held on the device. For example, WritePointer 1000
                // and MaxNumber 300 give 1000-300+1 = 701; when WritePointer is no more than
                // MaxNumber it is 1.
                uint minimumIndex = (logResource.WritePointer > logResource.MaxNumber) ? logResource.WritePointer - logResource.MaxNumber + 1 : 1;
                // 最初は記録されてる最後のレコードから取得する
                uint numberToReadRecords = (logResource.WritePointer > maxGetCount) ? maxGetCount : logResource.WritePointer;
                // The first window is the newest 32 records. WritePointer 100 reads 32 records
                // starting at 69 (69..100); WritePointer 20 reads 20 records starting at 1.
                uint lastReadRecord = (logResource.WritePointer > maxGetCount) ? (logResource.WritePointer - maxGetCount) + 1 : 1;
                while (true)
                {
                    executeAcquireRecords2(m_ipAddress, logResource, lastReadRecord, numberToReadRecords, i_unicode);

                    // 最初のレコードまで到達した場合
                    if (lastReadRecord <= minimumIndex)
                    {
                        // Stops once the window just read began at or below the oldest kept
                        // record.
                        break;
                    }

                    // The cutoff checks all entries gathered so far, not only the latest window.
                    // An entry's end is StartTime plus Time, converted to local time when
                    // StartTime is UTC, and i_baseTime is normalised the same way. Entries without
                    // FaxCommTime never count as older than the cutoff.
                    if (typeof(T) == typeof(CDtFaxLog))
                    {
                        List<CDtFaxLog> faxLogs = logResource.Logs as List<CDtFaxLog>;
                        if (faxLogs != null)
                        {
                            List<CDtFaxLog> overLogs = faxLogs.FindAll(delegate(CDtFaxLog log) {
                                // FaxCommTime : MemberCanNotBeNull
                                // Time : AttSettingsMustBeLoaded
                                // StartTime : AttSettingsMustBeLoaded
                                if (log.FaxCommTime != null)
                                {
                                    DateTime endTime = (log.FaxCommTime.StartTime.Kind != DateTimeKind.Utc)
                                        ? log.FaxCommTime.StartTime.Add(log.FaxCommTime.Time)
                                        : log.FaxCommTime.StartTime.ToLocalTime().Add(log.FaxCommTime.Time);
                                    return endTime < (i_baseTime.Kind == DateTimeKind.Utc ? i_baseTime.ToLocalTime() : i_baseTime);
                                }
                                else
                                {
                                    return false;
                                }
                            });
                            if ((overLogs != null) && (0 < overLogs.Count))
                            {
                                // Sorting serves only to pick the earliest and latest ending
                                // entries for the LogError message that follows; the walk then
                                // stops.
                                overLogs.Sort(compareLogFaxCommTime);

                                CDtFaxLog first = overLogs.First();
                                CDtFaxLog last = overLogs.Last();
                                CDtTracerConstants.Logger.LogError("overLogs: Count=[{0}], [first]=[{1}], [last]=[{2}]",
                                    overLogs.Count.ToString(CultureInfo.InvariantCulture),
                                    (first == null) || (first.FaxCommTime == null) ? "null" : (first.FaxCommTime.StartTime.Kind != DateTimeKind.Utc
                                                                                        ? first.FaxCommTime.StartTime.Add(first.FaxCommTime.Time).ToString()
                                                                                        : first.FaxCommTime.StartTime.ToLocalTime().Add(first.FaxCommTime.Time).ToString()),
                                    (last == null) || (last.FaxCommTime == null) ? "null" : (last.FaxCommTime.StartTime.Kind != DateTimeKind.Utc
                                                                                       ? last.FaxCommTime.StartTime.Add(last.FaxCommTime.Time).ToString()
                                                                                       : last.FaxCommTime.StartTime.ToLocalTime().Add(last.FaxCommTime.Time).ToString()));
                                break;
                            }
                        }
                    }
                    else if (typeof(T) == typeof(CDtPrintLog))
                    {
                        // 効率化のため、StartTime、Duration等でフィルタする案もあるが、複数のタイプのLogが混在している動作確認データが必要なので今回は対応しない
                    }

                    // Moves the window back. From lastReadRecord 69 the next read is 32 records
                    // from 37, then 32 from 5, then 4 records from 1. The check at the top of the
                    // loop then ends the walk.
                    numberToReadRecords = (lastReadRecord > maxGetCount) ? maxGetCount : (lastReadRecord - 1);
                    lastReadRecord = (lastReadRecord > maxGetCount) ? (lastReadRecord - maxGetCount) : 1;
                    // 今回取得分はminimumIndexにかかっていなくて、次回の取得分がかかる場合
                    if (lastReadRecord < minimumIndex)
                    {
                        // 最初のレコードまで取得する。
                        uint diff = minimumIndex - lastReadRecord;
                        lastReadRecord = minimumIndex;
                        numberToReadRecords -= diff;
                        if (numberToReadRecords <= 0)
                        {
                            break;
                        }
                    }
                }

                CDtTracerConstants.Logger.LogComment(2u, "logResource.Logs.Count=[{0}]",
                    (logResource.Logs != null) ? logResource.Logs.Count.ToString(CultureInfo.InvariantCulture) : "null");
                return logResource.Logs;
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FaxCommTime.StartTime+FaxCommTime.Timeが昇順となるように比較する。
        /// </summary>
        /// <returns>0:Equal, 1:Greater, -1:Lesser</returns>
        private int compareLogFaxCommTime(CDtFaxLog i_log1, CDtFaxLog i_log2)
        {
            // Null logs sort before non-null ones, then logs with a null FaxCommTime sort before
            // those with one; two nulls compare equal.
            if (i_log1 == null)
            {
                return (i_log2 == null) ? 0 : -1;
            }
            if (i_log2 == null)
            {
                return 1;
            }

            if (i_log1.FaxCommTime == null)
            {
                return (i_log2.FaxCommTime == null) ? 0 : -1;
            }
            if (i_log2.FaxCommTime == null)
            {
                return 1;
            }

            // End time is StartTime plus Time, with a UTC StartTime converted to local time first.
            // The comparison returns 1 when the first log ends later.
            DateTime endTime1 = (i_log1.FaxCommTime.StartTime.Kind != DateTimeKind.Utc)
                                        ? i_log1.FaxCommTime.StartTime.Add(i_log1.FaxCommTime.Time)
                                        : i_log1.FaxCommTime.StartTime.ToLocalTime().Add(i_log1.FaxCommTime.Time);
            DateTime endTime2 = (i_log2.FaxCommTime.StartTime.Kind != DateTimeKind.Utc)
                                        ? i_log2.FaxCommTime.StartTime.Add(i_log2.FaxCommTime.Time)
                                        : i_log2.FaxCommTime.StartTime.ToLocalTime().Add(i_log2.FaxCommTime.Time);
            if (endTime1 > endTime2)
            {
                return 1;
            }

            // These values use the same start-plus-Time expression as the end times. This step
            // therefore returns -1 exactly when the first log ends earlier, and 0 when both end at
            // the same moment.
            DateTime startTime1 = (i_log1.FaxCommTime.StartTime.Kind != DateTimeKind.Utc)
                                        ? i_log1.FaxCommTime.StartTime.Add(i_log1.FaxCommTime.Time)
                                        : i_log1.FaxCommTime.StartTime.ToLocalTime().Add(i_log1.FaxCommTime.Time);
            DateTime startTime2 = (i_log2.FaxCommTime.StartTime.Kind != DateTimeKind.Utc)
                                        ? i_log2.FaxCommTime.StartTime.Add(i_log2.FaxCommTime.Time)
                                        : i_log2.FaxCommTime.StartTime.ToLocalTime().Add(i_log2.FaxCommTime.Time);
            if (startTime1 < startTime2)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Does nothing before any resource exists. Otherwise it restores ReadPointer and Logs to
        /// the snapshot logBuild saved before the last read, so the next GetLog reads those records
        /// again. Only one step back is kept, so a second call restores the same snapshot.
        /// </summary>
        public void BackToPreviousPointer()
        {
            if (m_LogReasource == null)
            {
                return;
            }

            try
            {
                CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ReadPointer=[{0}] <= PreviousReadPointer=[{1}], Logs.Count=[{2}] <= PreviousLogs.Count=[{3}]",
                    m_LogReasource.ReadPointer.ToString(CultureInfo.InvariantCulture), m_LogReasource.PreviousReadPointer.ToString(CultureInfo.InvariantCulture),
                    m_LogReasource.Logs.Count.ToString(CultureInfo.InvariantCulture), m_LogReasource.PreviousLogs.Count.ToString(CultureInfo.InvariantCulture));

                m_LogReasource.ReadPointer = m_LogReasource.PreviousReadPointer;
                // WritePointer、Logs はそのまま使う。ReadPointer以降のログがある場合は、問題ない。
                // ユーザーの持っているLogsを使い回したい場合は、PreviousLogsを取得してUIに表示すればOK。
                m_LogReasource.SetLogs(m_LogReasource.PreviousLogs);
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Replaces m_LogReasource with a resource built from freshly queried device data. Setup
        /// exceptions propagate to the caller.
        /// </summary>
        private void prepareLogResource()
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            IDictionary<uint, IDictionary<ushort, CpcaAttribute>> dictionaryForLogResource = prepareDictionaryForLogResource(m_ipAddress);

            m_LogReasource = new CDtLogResource<T>(dictionaryForLogResource);

            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns a new resource without touching m_LogReasource; GetLogWithinPeriod uses it so
        /// its backward walk leaves the incremental state alone.
        /// </summary>
        private static CDtLogResource<T> prepareLogResource(IPAddress i_ipAddress)
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IDictionary<uint, IDictionary<ushort, CpcaAttribute>> dictionaryForLogResource = prepareDictionaryForLogResource(i_ipAddress);

                CDtLogResource<T> logResource = new CDtLogResource<T>(dictionaryForLogResource);

                return logResource;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Lists the device's LOG objects over UDP and reads each one's type and delivery list.
        /// Handles that do not match T are dropped. Each kept handle then gets its write pointer,
        /// record data length and item count, and the result is keyed by log handle. It throws when
        /// the device lists no log objects or when no object matches.
        /// </summary>
        private static IDictionary<uint, IDictionary<ushort, CpcaAttribute>> prepareDictionaryForLogResource(IPAddress i_ipAddress)
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IDictionary<uint, IDictionary<ushort, CpcaAttribute>> dictionaryForLogResource = new Dictionary<uint, IDictionary<ushort, CpcaAttribute>>();

                CpcaListObjects2 listLogObject = (CpcaListObjects2)new CpcaListObjects2()
                {
                    ClassId = (ushort)CpcaID.ClassId.LOG
                }.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_ipAddress);
                // The message is built before the empty check so that the thrown exception carries
                // the device's status code.
                string errMessage = string.Format(CultureInfo.InvariantCulture, "ListObject2(ClassId.LOG). StatusCode=[{0}]", listLogObject.StatusCode.ToString(CultureInfo.InvariantCulture));
                CDtTracerConstants.Logger.LogComment(2u, errMessage);
                IList<uint> listLogHandle = listLogObject.ToObjectHandleList();
                if ((listLogHandle == null) || (listLogHandle.Count == 0))
                {
                    throw new InvalidOperationException(errMessage);
                }

                IList<ushort> alAttributeIdsLogInfo = new List<ushort>();
                alAttributeIdsLogInfo.Add(CpcaAtt11502_LogType.ID);
                alAttributeIdsLogInfo.Add(CpcaAtt11508_LogDeliveryObjectList.ID);

                IDictionary<uint, IDictionary<ushort, CpcaAttribute>> dic = CDtCpcaUtility.OperationGet2(listLogHandle, alAttributeIdsLogInfo, false, i_ipAddress, true);
                if ((dic != null) && (0 < dic.Keys.Count))
                {
                    foreach (uint objLogHandle in dic.Keys)
                    {
                        IDictionary<ushort, CpcaAttribute> dicCpcaAttribute = dic[objLogHandle];
                        // LogType is read through the dictionary indexer, so a handle whose reply
                        // lacks that attribute raises KeyNotFoundException.
                        CpcaID.LogType logType = (CpcaID.LogType)((CpcaAtt11502_LogType)dicCpcaAttribute[CpcaAtt11502_LogType.ID]).Value;
                        // The delivery list is optional; when it is absent, a Job log is accepted
                        // as a print log without the function check.
                        CpcaAtt11508_LogDeliveryObjectList logDestination = (dicCpcaAttribute.ContainsKey(CpcaAtt11508_LogDeliveryObjectList.ID))
                            ? (CpcaAtt11508_LogDeliveryObjectList)dicCpcaAttribute[CpcaAtt11508_LogDeliveryObjectList.ID]
                            : null;

                        CDtTracerConstants.Logger.LogComment(2u, "logtype=[{0}]", logType.ToString());

                        if (typeof(T) == typeof(CDtFaxLog))
                        {
                            if (logType != CpcaID.LogType.FAX_REPORT)
                            {
                                continue;
                            }
                        }
                        else if (typeof(T) == typeof(CDtPrintLog))
                        {
                            if (logType != CpcaID.LogType.Job)
                            {
                                continue;
                            }
                            else
                            {
                                // LogTypeがJobのログでもプリンター用とプリンター以外用がある。
                                // プリンター用と判断する(プリンター以外用は無視する)ために、LogDestinationListにFunctionObject_Printが存在することをチェック
                                // LogDestinationList.Countは2以上あり得るため、Functionの値を直接参照。
                                if ((logDestination != null) && (logDestination[0] != (uint)ObjectClassCode.FunctionObject_Print))
                                {
                                    continue;
                                }
                            }
                        }

                        // StatusCode:12 に備え、ログ取得以外のプロパティと同時にはGETしない(使うとしたらPrintLog用。)
                        IList<ushort> alAttributeIdsRecordInfo = new List<ushort>();
                        alAttributeIdsRecordInfo.Add(CpcaAtt11512_LogRecordWritePointer.ID);
                        alAttributeIdsRecordInfo.Add((ushort)AttributeId40.LogRecordDataLength);
                        alAttributeIdsRecordInfo.Add((ushort)AttributeId40.LogRecordItemCount);

                        // The record attributes are fetched in a separate Get for this handle
                        // only. A handle whose reply is null or empty is left out of the result.
                        IDictionary<ushort, CpcaAttribute> dicRecordInfo = CDtCpcaUtility.OperationGet2(objLogHandle, alAttributeIdsRecordInfo, false, i_ipAddress, false);
                        if ((dicRecordInfo != null) && (0 < dicRecordInfo.Count))
                        {
                            // The three record attributes are merged into the dictionary that
                            // already holds the type and delivery list, so the resource receives
                            // every attribute for a handle in one entry.
                            dicCpcaAttribute.Add(CpcaAtt11512_LogRecordWritePointer.ID, dicRecordInfo[CpcaAtt11512_LogRecordWritePointer.ID]);
                            dicCpcaAttribute.Add((ushort)AttributeId40.LogRecordDataLength, dicRecordInfo[(ushort)AttributeId40.LogRecordDataLength]);
                            dicCpcaAttribute.Add((ushort)AttributeId40.LogRecordItemCount, dicRecordInfo[(ushort)AttributeId40.LogRecordItemCount]);
                            dictionaryForLogResource.Add(objLogHandle, dicCpcaAttribute);
                        }
                    }
                }

                // The dictionary is never null here; in practice this throws when no log object
                // matched T or none returned record info.
                if ((dictionaryForLogResource == null) || (dictionaryForLogResource.Count == 0))
                {
                    throw new InvalidOperationException("Failed to get LogRecordInfo.");
                }

                return dictionaryForLogResource;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The first call only creates the resource and marks it updated, because its pointers come
        /// from setup. Later calls fetch the device's current write pointer over UDP. IsUpdated is
        /// set when ReadPointer is behind it, for example ReadPointer 120 against device value 125.
        /// The stored WritePointer is where logBuild later moves ReadPointer.
        /// </summary>
        private void confirmLogUpdated()
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_LogReasource == null)
                {
                    prepareLogResource();
                    // WritePointerを持って無いので、再取得
                    m_LogReasource.IsUpdated = true;
                    return;
                }

                CpcaAtt11512_LogRecordWritePointer writePointer = (CpcaAtt11512_LogRecordWritePointer)CDtCpcaUtility.OperationGet2((uint)m_LogReasource.LogHandle, CpcaAtt11512_LogRecordWritePointer.ID, false, m_ipAddress, false);
                if (writePointer == null)
                {
                    // A missing write pointer aborts GetLog before any record is read, leaving the
                    // resource's pointers and logs unchanged.
                    throw new InvalidOperationException("Failed to get WritePointer.");
                }

                if (m_LogReasource.ReadPointer < writePointer.Value)
                {
                    m_LogReasource.IsUpdated = true;
                }
                else
                {
                    m_LogReasource.IsUpdated = false;
                }
                m_LogReasource.WritePointer = writePointer.Value;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "IsUpdated=[{0}]",
                    (m_LogReasource != null) ? m_LogReasource.IsUpdated.ToString() : "null");
            }
        }

        /// <summary>
        /// i_startRecordを含めて、i_readCount分を取得する。
        /// </summary>
        private static void executeAcquireRecords2(IPAddress i_ipAddress, CDtLogResource<T> i_logResource, uint i_startRecord, uint i_readCount, bool i_unicode)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_objectHandle=[{0}], i_startRecord=[{1}], i_readCount=[{2}], i_unicode=[{3}]",
                i_logResource.LogHandle.ToString(), i_startRecord.ToString(CultureInfo.InvariantCulture), i_readCount.ToString(CultureInfo.InvariantCulture), i_unicode.ToString());

            CpcaReserve reserve = null;
            UdpClient reservationUdpClient = null;

            IDictionary<ushort, CpcaAttribute> attributeList = new Dictionary<ushort, CpcaAttribute>();

            List<CpcaAcquireRecords2> acquiredRecords = new List<CpcaAcquireRecords2>();

            try
            {
                CDtTracerConstants.Logger.LogComment(2u, "Reserve");
                reservationUdpClient = CpcaPacket.BindByUdp(i_ipAddress);
                reserve = CDtCpcaUtility.Reserve(reservationUdpClient, i_ipAddress);

                using (TcpClient tcpClient = CpcaPacket.BindByTcp(reserve.IpEndPoint.Address, reserve.IpEndPoint.Port))
                {
                    uint getCount = 0;
                    // Each batch starts at i_startRecord plus the records counted so far. A read
                    // of 70 makes requests of 32, 32 and 6 when every reply reports full record
                    // counts.
                    while (getCount < i_readCount)
                    {
                        CpcaAcquireRecords2 requestRecord = new CpcaAcquireRecords2();
                        requestRecord.LogObject = (uint)i_logResource.LogHandle;
                        requestRecord.StartRecord = i_startRecord + getCount;
                        // 残りの件数が、MAX_READ_RECORDSより小さい場合は、その数だけ取得する
                        requestRecord.ReadCount = (i_readCount - getCount) > MAX_READ_RECORDS ? MAX_READ_RECORDS : i_readCount - getCount;
                        if (i_unicode)
                        {
                            requestRecord.ReadType = 0x12; // Unicode形式
                        }
                        else
                        {
                            requestRecord.ReadType = 0x02; // ASCII形式
                        }
                        requestRecord.ReadFlag = 3; // 時刻形式 : ミリ秒まで

                        CDtTracerConstants.Logger.LogComment(2u, "CpcaAcquireRecords2.GetTcpResponse");

                        foreach (CpcaAcquireRecords2 record in requestRecord.GetTcpResponse(CpcaIdTypeMap.OperationMap, tcpClient))
                        {
                            // STATE_NO_DATA
                            if (record.StatusCode == 10)
                            {
                                // NorData自体は正常。
                                // e.g.Last 1000 logs were deleted and the MaxNumber was under 1000.
                                // in this case, there is no need to retry.
                                getCount += requestRecord.ReadCount;
                                break;
                            }

                            if (record.StatusCode != 1)
                            {
                                CDtTracerConstants.Logger.LogComment(2u,
                                    "StatusCode=[{0}] at getCount=[{1}]", record.StatusCode.ToString(CultureInfo.InvariantCulture), getCount.ToString(CultureInfo.InvariantCulture));
                            }

                            // Status 1 and PART_DATA_DELETED are the only codes whose replies are
                            // kept; every other code aborts the read.
                            if ((record.StatusCode != 1) && (record.StatusCode != (int)StatusCode.PART_DATA_DELETED))
                            {
                                string errMessage = string.Format(CultureInfo.InvariantCulture,
                                    "Failed AcquireRecords2. StatusCode=[{0}] at getCount=[{1}], RecordInfo=[{2}]", record.StatusCode.ToString(CultureInfo.InvariantCulture),
                                    getCount.ToString(CultureInfo.InvariantCulture), toStringRecordInfo(requestRecord, i_logResource.WritePointer, i_logResource.MaxNumber));
                                CDtTracerConstants.Logger.LogError(errMessage);

                                // 取得できる最大値を超えてリクエストしている場合
                                if (record.StatusCode == (int)StatusCode.ILLEGAL_SETTING)
                                {
                                    // LogRecordNumber("1"～"WritePointerで取得した値"までのレンジ値)以外のデータを指定
                                    throw new CDtTraceException(errMessage);
                                }

                                throw new InvalidOperationException(errMessage);
                            }
                            acquiredRecords.Add(record);
                            // Progress uses the count the device reports, not the requested count,
                            // so a short reply makes the loop ask again from the next unread
                            // record.
                            getCount += (uint)record.RecordCount;
                        }
                    }

                    CDtTracerConstants.Logger.LogComment(2u, "acquiredRecords.Count=[{0}]",
                        acquiredRecords.Count.ToString(CultureInfo.InvariantCulture));
                }
            }
            finally
            {
                // Unreserve runs only when the reservation succeeded, because it needs the reserve
                // result.
                if (reserve != null)
                {
                    CDtTracerConstants.Logger.LogComment(2u, "Unreserve");
                    CDtCpcaUtility.Unreserve(reservationUdpClient, reserve);
                    reservationUdpClient.Close();
                }
            }

            // attributeList is passed to BuildLog still empty; no step above adds to it.
            logBuild(i_logResource, acquiredRecords, attributeList);

            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Returns null for a null request and swallows any formatting exception, so building this
        /// error text cannot replace the error being reported.
        /// </summary>
        private static string toStringRecordInfo(CpcaAcquireRecords2 i_record, uint i_writePointer, uint i_maxNumber)
        {
            string result = null;

            try
            {
                if (i_record != null)
                {
                    result = string.Format(CultureInfo.InvariantCulture,
                        "LogObject=[{0}], StartRecord=[{1}], ReadCount=[{2}], ReadType=[{3}], ReadFlag=[{4}], WritePointer=[{5}], MaxNumber=[{6}]",
                        i_record.LogObject, i_record.StartRecord, i_record.ReadCount, i_record.ReadType, i_record.ReadFlag, i_writePointer, i_maxNumber);
                }
            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// The order matters. Logs and ReadPointer are saved before BuildLog changes them, which is
        /// what BackToPreviousPointer restores. Only afterwards is ReadPointer moved to
        /// WritePointer, marking everything up to it as read.
        /// </summary>
        private static void logBuild(CDtLogResource<T> i_logResource, List<CpcaAcquireRecords2> i_acquiredRecords, IDictionary<ushort, CpcaAttribute> i_get2Attribute)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            i_logResource.SetPreviousLogs(i_logResource.Logs);
            i_logResource.PreviousReadPointer = i_logResource.ReadPointer;
            i_logResource.BuildLog(i_acquiredRecords, i_get2Attribute);

            CDtTracerConstants.Logger.LogComment(2u, "Logs.Count=[{0}], ReadPointer=[{1}], WritePointer=[{2}], PreviousLogs.Count=[{3}], PreviousReadPointer=[{4}],",
                    i_logResource.Logs.Count.ToString(CultureInfo.InvariantCulture), i_logResource.ReadPointer.ToString(CultureInfo.InvariantCulture),
                    i_logResource.WritePointer.ToString(CultureInfo.InvariantCulture), i_logResource.PreviousLogs.Count.ToString(CultureInfo.InvariantCulture),
                    i_logResource.PreviousReadPointer.ToString(CultureInfo.InvariantCulture));

            // In GetLogWithinPeriod every window passes through here as well, so the temporary
            // resource's ReadPointer ends at its WritePointer.
            i_logResource.ReadPointer = i_logResource.WritePointer;
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
    }
}
