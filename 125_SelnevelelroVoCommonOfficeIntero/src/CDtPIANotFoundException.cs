/*
 * Thrown by the CDtPrintManagerExcel constructor with the message "PIA NotFound" when creating the
 * Excel application raises FileNotFoundException on both attempts. That FileNotFoundException is
 * attached as the inner exception. Each constructor passes its arguments straight to the
 * CIwException base constructor of the same shape.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Office Application PIA Not Install Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtPIANotFoundException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtPIANotFoundException() { }
        public CDtPIANotFoundException(string i_message) : base(i_message) { }
        public CDtPIANotFoundException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtPIANotFoundException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtPIANotFoundException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtPIANotFoundException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtPIANotFoundException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
