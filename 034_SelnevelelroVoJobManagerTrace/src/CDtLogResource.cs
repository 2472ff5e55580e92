/*
 * Holds one device log's pointers, capacity and supported fields, and gathers the log entries
 * built from acquired records. The constructor reads the log attributes through initialize. That
 * fills the handles, MaxNumber, WritePointer and SupportedFields, and sets IsUpdated by comparing
 * the device's write pointer with ReadPointer, which is zero on a new object, so any nonzero write
 * pointer marks it updated. BuildLog picks the fax or print path from the type argument T. Each
 * acquired record has its fields merged with the shared Get2 attributes, is turned into an entry
 * by the matching builder, and is appended to Logs. StartRecord and ReadCount derive the range of
 * records still to read from ReadPointer, WritePointer and MaxNumber.
 */
namespace Selnevel.elroVo.JobManager.Trace
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Globalization;
    using Selnevel.elroVo.CPCA.Common;
    using Selnevel.elroVo.CPCA.Common.Attribute;
    using Selnevel.elroVo.CPCA.Common.Packet;
    using CpcaStructRecord = Selnevel.elroVo.CPCA.Common.CpcaStructRecord;

    /// <summary>
    /// Log resource
    /// </summary>
    internal class CDtLogResource<T>
    {
        /// <summary>
        /// flag which indicate the log-resource is updated
        /// </summary>
        private bool m_isUpdated;

        /// <summary>
        /// collection of supported fields
        /// </summary>
        private IList<ushort> m_supportedFields = null;

        /// <summary>
        /// Backing list for Logs; it is created on the first read of Logs and replaced wholesale by
        /// SetLogs.
        /// </summary>
        private List<T> m_Logs = null;

        /// <summary>
        /// Handle of the log object, taken from the attribute dictionary key in initialize.
        /// </summary>
        public CpcaID.ObjectHandle LogHandle { get; set; }
        

        /// <summary>
        /// Log type read from the log-type attribute in initialize.
        /// </summary>
        public CpcaID.LogType LogClassID { get; set; } 
        

        /// <summary>
        /// Handle of the first entry in the log's delivery object list.
        /// </summary>
        public CpcaID.ObjectHandle DelivererHandle { get; set; }


        /// <summary>
        /// Device write pointer as last read in initialize; ReadCount measures against it.
        /// </summary>
        public uint WritePointer { get; set; }


        /// <summary>
        /// Position up to which records count as read. StartRecord may move it forward, and
        /// initialize compares it with the new write pointer to set IsUpdated.
        /// </summary>
        public uint ReadPointer { get; set; }

        /// <summary>
        /// 前回のReadPointer
        /// </summary>
        public uint PreviousReadPointer { get; set; }

        public uint StartRecord
        {
            get { 
                // When more records are pending than the log can hold, the oldest are gone, so
                // ReadPointer is advanced past them. Example: WritePointer 150, ReadPointer 20 and
                // MaxNumber 100 give ReadCount 130 and gap 30, so ReadPointer becomes 50 and the
                // start record is 51. Reading this property therefore changes both ReadPointer and
                // ReadCount.
                if (this.MaxNumber < this.ReadCount)
                {
                    uint gap = this.ReadCount - this.MaxNumber;
                    this.ReadPointer = this.ReadPointer + gap;
                }
                // Record numbers are one past the pointer, so the first unread record is
                // ReadPointer + 1.
                return ReadPointer + 1; 
            }
        }
        
        public uint ReadCount 
        {
            // Unsigned difference between the write and read pointers; for example, 150 and 20
            // give 130.
            get { return this.WritePointer - this.ReadPointer; }
        }

        /// <summary>
        /// Number of the last record processed by buildPrintLog or buildFaxLog; each record
        /// overwrites it.
        /// </summary>
        public uint RecordNumber { get; set; }
        
        /// <summary>
        /// Capacity of the log, from the record-max-number attribute.
        /// </summary>
        public uint MaxNumber { get; set; }
        
        public string TimeZone { get; set; }
        

        public bool IsUpdated
        {
            get { return m_isUpdated; }
            set { m_isUpdated = value; }
        }

        /// <summary>
        /// Created empty on first access. initialize appends to it, and every builder receives it.
        /// </summary>
        public IList<ushort> SupportedFields
        {
            get
            {
                if (m_supportedFields == null)
                {
                    m_supportedFields = new List<ushort>();
                }

                return m_supportedFields;
            }
        }

        /// <summary>
        /// Gets Logs
        /// </summary>
        public List<T> Logs
        {
            get
            {
                if (this.m_Logs == null)
                {
                    this.m_Logs = new List<T>();
                }

                return this.m_Logs;
            }
        }

        /// <summary>
        /// Set Logs
        /// </summary>
        /// <param name="i_logs"></param>
        public void SetLogs(IList<T> i_logs)
        {
            // Copies the given entries into a new list, so later changes to i_logs do not reach
            // Logs; a null argument makes the List constructor throw.
            this.m_Logs = new List<T>(i_logs);
        }

        /// <summary>
        /// AddLog
        /// </summary>
        /// <param name="i_logs"></param>
        public void AddLog(IList<T> i_logs)
        {
            // Null or empty input adds nothing. Otherwise the entries are appended in order after
            // any already held.
            if(i_logs!=null && i_logs.Count>0)
            {
                foreach(T log in i_logs)
                {
                    this.Logs.Add(log);
                }
            }
        }

        /// <summary>
        /// 前回のデータ取得用バッファ
        /// </summary>
        private List<T> m_previousLogs = null;
        /// <summary>
        /// 前回のデータを取得する処理を追加するためのプロパティ
        /// </summary>
        public List<T> PreviousLogs
        {
            get
            {
                if (this.m_previousLogs == null)
                {
                    this.m_previousLogs = new List<T>();
                }

                return this.m_previousLogs;
            }
        }

        /// <summary>
        /// 前回ログ情報更新処理
        /// </summary>
        /// <param name="i_logs"></param>
        public void SetPreviousLogs(IList<T> i_logs)
        {
            // Replaces the previous-log buffer with a copy of i_logs.
            this.m_previousLogs = new List<T>(i_logs);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtLogResource{T}"/> class.
        /// </summary>
        /// <param name="i_dicts">
        /// attributeDictionaries
        /// </param>
        public CDtLogResource(IDictionary<uint, IDictionary<ushort, Selnevel.elroVo.CPCA.Common.Attribute.CpcaAttribute>> i_dicts)
        {
            this.initialize(i_dicts);
        }

        /// <summary>
        /// Built the Log.
        /// </summary>
        /// <param name="i_acquiredRecords">
        /// List of CpcaAcquireRecords2
        /// </param>
        /// <param name="i_get2Attribute">
        /// Attribute dictionary of Get2.
        /// </param>
        public void BuildLog(List<CpcaAcquireRecords2> i_acquiredRecords, IDictionary<ushort, CpcaAttribute> i_get2Attribute)
        {
            // T picks the builder, and for any type other than CDtFaxLog or CDtPrintLog nothing is
            // built or added. The cast to IList<T> works because T equals the element type checked
            // here.
            if (typeof(T) == typeof(CDtFaxLog))
            {
                IList<CDtFaxLog> faxLogList = this.buildFaxLog(i_acquiredRecords, i_get2Attribute);
                this.AddLog(faxLogList as IList<T>);
            }
            else if (typeof(T) == typeof(CDtPrintLog))
            {
                IList<CDtPrintLog> printLogList = this.buildPrintLog(i_acquiredRecords, i_get2Attribute);
                this.AddLog(printLogList as IList<T>);
            }
        }

        /// <summary>
        /// Initializes 
        /// </summary>
        /// <param name="i_dicts"></param>
        private void initialize(IDictionary<uint, IDictionary<ushort, CpcaAttribute>> i_dicts)
        {
            // Each key is a log handle with its own attribute set. The scalar properties are
            // overwritten per key, so with several keys they end with the last key's values, while
            // SupportedFields gathers the fields of every key.
            foreach (uint logHandle in i_dicts.Keys)
            {
                IDictionary<ushort, Selnevel.elroVo.CPCA.Common.Attribute.CpcaAttribute> attrsDict = i_dicts[logHandle];
                // Every attribute here is read by indexer, so each must be present in the set or
                // the lookup throws.
                Selnevel.elroVo.CPCA.Common.CpcaAtt11502_LogType logType = (Selnevel.elroVo.CPCA.Common.CpcaAtt11502_LogType)attrsDict[CpcaAtt11502_LogType.ID];
                Selnevel.elroVo.CPCA.Common.CpcaAtt11508_LogDeliveryObjectList logDeliveryObject = (Selnevel.elroVo.CPCA.Common.CpcaAtt11508_LogDeliveryObjectList)attrsDict[CpcaAtt11508_LogDeliveryObjectList.ID];
                Selnevel.elroVo.CPCA.Common.CpcaAtt11510_LogRecordMaxNumber logRecordMaxNumber = (Selnevel.elroVo.CPCA.Common.CpcaAtt11510_LogRecordMaxNumber)attrsDict[CpcaAtt11510_LogRecordMaxNumber.ID];
                Selnevel.elroVo.CPCA.Common.CpcaAtt11512_LogRecordWritePointer writePointer = (Selnevel.elroVo.CPCA.Common.CpcaAtt11512_LogRecordWritePointer)attrsDict[CpcaAtt11512_LogRecordWritePointer.ID];

                //supported fields
                Selnevel.elroVo.CPCA.Common.CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2 supportedFields = 
                    (Selnevel.elroVo.CPCA.Common.CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2)attrsDict[CpcaAtt11517_LogRecordFieldSupportedByAcquireRecords2.ID];
                // Starts null. Concatenating a string onto null yields just that string, so the
                // text builds up as one bracketed entry per field.
                string supportedFieldsLog = null;
                if(supportedFields!=null && supportedFields.Count>0)
                {
                    for(int i=0; i<supportedFields.Count; i++)
                    {
                        ushort supportedField = supportedFields[i];
                        SupportedFields.Add(supportedField);
                        supportedFieldsLog += string.Format(CultureInfo.InvariantCulture, CDtTracerConstants.BRACKET_FORMAT, supportedField.ToString(CultureInfo.InvariantCulture));
                    }
                }

                #region --- Updated log resource ---
                // Compared before WritePointer is overwritten below, so this tests the device's
                // new write pointer against the read position already held.
                if (this.ReadPointer < writePointer.Value)
                {
                    this.IsUpdated = true;
                }
                else
                {
                    this.IsUpdated = false;
                }
                #endregion

                this.LogHandle = (CpcaID.ObjectHandle)logHandle;
                // Only the first deliverer in the list is kept.
                this.DelivererHandle = (CpcaID.ObjectHandle)logDeliveryObject[0];
                this.LogClassID = (CpcaID.LogType)logType.Value;
                this.MaxNumber = logRecordMaxNumber.Value;
                this.WritePointer = writePointer.Value;

                CDtTracerConstants.Logger.LogComment(2, "LogHandle=[{0}], DelivererHandle=[{1}], LogClassID=[{2}], MaxNumber=[{3}], WritePointer=[{4}]"
                    , this.LogHandle.ToString()
                    , this.DelivererHandle.ToString()
                    , this.LogClassID.ToString()
                    , this.MaxNumber.ToString(CultureInfo.InvariantCulture)
                    , this.WritePointer.ToString(CultureInfo.InvariantCulture)
                    );

                CDtTracerConstants.Logger.LogComment(2, "Supported Fields=[{0}]", supportedFieldsLog);
            }
        }
        
        /// <param name="i_acquiredRecords"></param>
        /// <param name="i_get2Attribute"></param>
        private IList<CDtPrintLog> buildPrintLog(List<CpcaAcquireRecords2> i_acquiredRecords, IDictionary<ushort, CpcaAttribute> i_get2Attribute)
        {
            IList<CDtPrintLog> returnLogs = new List<CDtPrintLog>();
            foreach (CpcaAcquireRecords2 acquiredRecord in i_acquiredRecords)
            {
                CDtTracerConstants.Logger.LogComment(2, "acquiredRecord.RecordCount=[{0}]", acquiredRecord.RecordCount.ToString(CultureInfo.InvariantCulture));

                // Records are taken in order from every acquired block, and each gets a fresh
                // builder with the same supported fields.
                for (int i = 0; i < acquiredRecord.RecordCount; i++)
                {
                    CpcaStructRecord logRecord = null;
                    logRecord = acquiredRecord.GetRecord(i);

                    this.RecordNumber = logRecord.RecordNumber;

                    // Merges the record's own fields with the Get2 attributes shared by all
                    // records.
                    IDictionary<ushort, CpcaAttribute> attributes = joinAttributes(logRecord, i_get2Attribute);
                    var logBuilder = new CDtPrintLogBuilder();
                    logBuilder.SetSupportedFields(this.SupportedFields);
                    logBuilder.SetAttributes(attributes);
                    
                    // as yields null if the builder returns another type, and that null is still
                    // added.
                    CDtPrintLog printLog = logBuilder.Build() as CDtPrintLog;
                    returnLogs.Add(printLog);
                }
            }
            return returnLogs;
        }

        /// <param name="i_acquiredRecords"></param>
        /// <param name="i_get2Attribute"></param>
        private IList<CDtFaxLog> buildFaxLog(List<CpcaAcquireRecords2> i_acquiredRecords, IDictionary<ushort, CpcaAttribute> i_get2Attribute)
        {
            IList<CDtFaxLog> returnLogs = new List<CDtFaxLog>();
            foreach (CpcaAcquireRecords2 acquiredRecord in i_acquiredRecords)
            {
                CDtTracerConstants.Logger.LogComment(2, "acquiredRecord.RecordCount=[{0}]", acquiredRecord.RecordCount.ToString(CultureInfo.InvariantCulture));

                // Same loop as buildPrintLog, but with the fax builder.
                for (int i = 0; i < acquiredRecord.RecordCount; i++)
                {
                    CpcaStructRecord logRecord = null;
                    logRecord = acquiredRecord.GetRecord(i);

                    this.RecordNumber = logRecord.RecordNumber;

                    IDictionary<ushort, CpcaAttribute> attributes = joinAttributes(logRecord, i_get2Attribute);

                    var logBuilder = new CDtFaxLogBuilder();
                    logBuilder.SetSupportedFields(this.SupportedFields);
                    logBuilder.SetAttributes(attributes);

                    CDtFaxLog faxLog = logBuilder.Build() as CDtFaxLog;
                    returnLogs.Add(faxLog);
                }
            }
            return returnLogs;
        }

        /// <param name="i_record"></param>
        /// <param name="i_attributes"></param>
        private static IDictionary<ushort, CpcaAttribute> joinAttributes(CpcaStructRecord i_record, IDictionary<ushort, CpcaAttribute> i_attributes)
        {
            IDictionary<ushort, CpcaAttribute> attrsDict = null;
            try
            {
                //convert to attribute dictionary
                attrsDict = i_record.ToDictionary(CpcaIdTypeMap.AttributeMap, null);
            }
            catch(InvalidDataException e)
            {
                // A record that cannot be decoded is logged and rethrown, which aborts the whole
                // BuildLog call.
                CDtTracerConstants.Logger.LogErrorException(e);
                throw;
            }

            // The shared attributes are added to each record's dictionary. Under the IDictionary
            // contract, Add throws ArgumentException when the key already exists, so an ID present
            // in both sources stops the build.
            foreach (var item in i_attributes)
            {
                attrsDict.Add(item);
            }
            return attrsDict;
        }
    }
}
