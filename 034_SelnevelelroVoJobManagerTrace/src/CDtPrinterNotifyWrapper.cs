/*
 * Defines the managed form of the native printer notification data and a thin static gateway to
 * the native notification exports. Each wrapper method forwards to NativeMethods, turning callback
 * delegates into function pointers, passing IntPtr.Zero as client data on registration, and
 * returning the native int result, which the monitor treats as success only when it is 0.
 */
using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Sequential Unicode layout: the declared order of the four private fields is the native
    /// layout that Marshal.PtrToStructure reads, so reordering or adding fields breaks decoding.
    /// The properties do not affect layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DtSS_PRINTER_NOTIFY_DATA
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        String _pPrinterName;
        [MarshalAs(UnmanagedType.LPWStr)]
        String _pPortName;
        [MarshalAs(UnmanagedType.LPWStr)]
        String _pDriverName;
        UInt32 _PrinterType;

        public string pPrinterName { get { return _pPrinterName; } set { _pPrinterName = value; } }
        public string pPortName { get { return _pPortName; } set { _pPortName = value; } }
        public string pDriverName { get { return _pDriverName; } set { _pDriverName = value; } }

        [CLSCompliant(false)] // http://stackoverflow.com/questions/11611707/is-uint32-cls-compliant
        public UInt32 PrinterType { get { return _PrinterType; } set { _PrinterType = value; } }

        /// <summary>
        /// Combines the four fields with XOR, so equal values always give equal hashes, consistent
        /// with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return _pPrinterName.GetHashCode() ^ _pPortName.GetHashCode() ^ _pDriverName.GetHashCode() ^ _PrinterType.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DtSS_PRINTER_NOTIFY_DATA)) return false;
            return this.Equals((DtSS_PRINTER_NOTIFY_DATA)obj);
        }

        /// <summary>
        /// Field-by-field value equality. Strings are compared with ==, which compares ordinal
        /// content, and null equals only null.
        /// </summary>
        public bool Equals(DtSS_PRINTER_NOTIFY_DATA data)
        {
            if (_pPrinterName != data._pPrinterName) return false;
            if (_pPortName != data._pPortName) return false;
            if (_pDriverName != data._pDriverName) return false;
            return _PrinterType.Equals(data._PrinterType);
        }

        /// <summary>
        /// Both operators delegate to Equals, so they follow the same value-equality rule.
        /// </summary>
        public static bool operator ==(DtSS_PRINTER_NOTIFY_DATA data1, DtSS_PRINTER_NOTIFY_DATA data2)
        {
            return data1.Equals(data2);
        }

        public static bool operator !=(DtSS_PRINTER_NOTIFY_DATA data1, DtSS_PRINTER_NOTIFY_DATA data2)
        {
            return !data1.Equals(data2);
        }
    }

    static class CDtPrinterNotifyWrapper
    {
        /// <summary>
        /// These signatures must match the native callback prototypes: StdCall, with the printer
        /// name as a UTF-16 string. pNotifyData points to the notification structure that the
        /// monitor decodes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public delegate void PrinterChangedCallback(
            [MarshalAs(UnmanagedType.LPWStr)] string pPrinterName,
            UInt32 dwReason,
            IntPtr pNotifyData,
            IntPtr pClientData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public delegate void JobListChangeCallback(
             [MarshalAs(UnmanagedType.LPWStr)] string pPrinterName,
             UInt32 dwJobID,
             UInt32 dwReason,
             IntPtr pNotifyData,
             IntPtr pClientData);


        public static int PrinterNotifyInitialize()
        {
            return NativeMethods.DtSS_PrinterNotifyInitialize();
        }

        public static int PrinterNotifyShutdown()
        {
            return NativeMethods.DtSS_PrinterNotifyShutdown();
        }

        public static int AddPrinterListChangedNotification(PrinterChangedCallback i_callBack)
        {
            // Client data is always zero, so registrations cannot be told apart through
            // pClientData. The monitor relies on the printer name argument instead.
            IntPtr clientData = IntPtr.Zero;

            return NativeMethods.DtSS_AddPrinterListChangeNotification(
                 Marshal.GetFunctionPointerForDelegate(i_callBack),
                 clientData);
        }

        public static int RemovePrinterListChangedNotification(PrinterChangedCallback i_callBack)
        {
            // Unregistration is keyed by the delegate's function pointer, so callers pass the same
            // delegate instance they registered; the monitor keeps them in fields for this.
            return NativeMethods.DtSS_RemovePrinterListChangeNotification(
                Marshal.GetFunctionPointerForDelegate(i_callBack));
        }

        public static int AddJobListChangeNotification(string i_printerName, JobListChangeCallback i_callBack)
        {
            IntPtr clientData = IntPtr.Zero;
            return NativeMethods.DtSS_AddJobListChangeNotification(
                i_printerName, 
                Marshal.GetFunctionPointerForDelegate(i_callBack), clientData);
        }

        public static int RemoveJobListChangeNotification(string i_printerName, JobListChangeCallback i_callBack)
        {
            return NativeMethods.DtSS_RemoveJobListChangeNotification(
                i_printerName,
                Marshal.GetFunctionPointerForDelegate(i_callBack));
        }
    }
}
