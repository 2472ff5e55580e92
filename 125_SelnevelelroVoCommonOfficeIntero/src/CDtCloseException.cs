/*
 * Thrown by CDtPrintManagerExcel.CloseFile when closing or releasing the workbook fails
 * unexpectedly. That call uses the parameterless constructor, so the cause appears only in the log
 * and is not attached. The type derives from CIwException, and its constructors forward message,
 * inner exception, module id and return code to the base.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Object Close Miss Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtCloseException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtCloseException() { }
        public CDtCloseException(string i_message) : base(i_message) { }
        public CDtCloseException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtCloseException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtCloseException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtCloseException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtCloseException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
