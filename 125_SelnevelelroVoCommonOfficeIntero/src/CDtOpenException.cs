/*
 * Reported by CDtPrintManagerExcel.Open when opening the workbook, or the retried setup that
 * follows, fails, and the cause is kept as the inner exception. Derived from CIwException, it
 * forwards each constructor's message, inner exception, module id and return code unchanged to the
 * base constructor.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Application Open Miss Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtOpenException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtOpenException() { }
        public CDtOpenException(string i_message) : base(i_message) { }
        public CDtOpenException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtOpenException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtOpenException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtOpenException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtOpenException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
