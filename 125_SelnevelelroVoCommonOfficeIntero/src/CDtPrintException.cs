/*
 * Wraps any failure in CDtPrintManagerExcel.PrintOut that is not an argument, missing-document or
 * printer exception, such as an error from the COM print call, and keeps it as the inner
 * exception. It derives from CIwException and forwards each constructor's arguments to the base.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Print Miss Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtPrintException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtPrintException() { }
        public CDtPrintException(string i_message) : base(i_message) { }
        public CDtPrintException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtPrintException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtPrintException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtPrintException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtPrintException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
