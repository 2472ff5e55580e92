namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Attribute ids of a log object that the job trace reads together with the write pointer
    /// (CpcaAtt11512_LogRecordWritePointer) before it acquires log records. The device's own ids
    /// are not in this source; no device is here, so they take ids of the log attribute block that
    /// no attribute class uses.
    /// </summary>
    public enum AttributeId40 : ushort
    {
        LogRecordDataLength = 11513,
        LogRecordItemCount = 11514
    }

    /// <summary>
    /// Class codes of the objects that a log is delivered to (CpcaAtt11508_LogDeliveryObjectList).
    /// </summary>
    public enum ObjectClassCode : uint
    {
        /// <summary>
        /// The printer function object (CpcaID.ClassId.PRINTER, also its first handle
        /// CpcaID.ObjectHandle.PRINTER_FIRST): a job log delivered to it is the printer's.
        /// </summary>
        FunctionObject_Print = (uint)CpcaID.ClassId.PRINTER
    }

    /// <summary>
    /// Status codes of an AcquireRecords2 reply besides OK (1) and no data (10), which the job
    /// trace tests by number. The device's own values are not in this source; no device is here,
    /// so they take values that no CpcaID.StatusCode has.
    /// </summary>
    public enum StatusCode : ushort
    {
        /// <summary>Part of the requested records was deleted; the rest are returned.</summary>
        PART_DATA_DELETED = 0x0100,
        /// <summary>The requested record range is outside the log.</summary>
        ILLEGAL_SETTING = 0x0101
    }
}
