/*
 * Exception type for a missing printer, derived from CIwException. CDtPrintManagerExcel.PrintOut
 * logs it and rethrows it as it is, instead of wrapping it in CDtPrintException as it does with
 * other failures. Every constructor forwards its message, inner exception, module id and return
 * code to the base constructor.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// No Printer Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtNoPrinterException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtNoPrinterException() { }
        public CDtNoPrinterException(string i_message) : base(i_message) { }
        public CDtNoPrinterException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtNoPrinterException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtNoPrinterException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtNoPrinterException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtNoPrinterException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
