using System;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Event argument of printer notification
    /// </summary>
    public class CDtPrinterNotifyEventArgs : EventArgs
    {
        /// <summary>
        /// Printer name.
        /// </summary>
        public String PrinterName { get; set; }

        /// <summary>
        /// Reason option.
        /// </summary>
        [System.CLSCompliant(false)]
        public UInt32 Reason { get; set; }

        /// <summary>
        /// DtJob notification data.
        /// </summary>
        public DtSS_JOB_NOTIFY_DATA JobNotifyData { get; set; }

        /// <summary>
        /// Printer notification data.
        /// </summary>
        public DtSS_PRINTER_NOTIFY_DATA printerNotifyData { get; set; }
    }
}
