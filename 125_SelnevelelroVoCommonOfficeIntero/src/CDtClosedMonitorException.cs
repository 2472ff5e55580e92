/*
 * Exception type derived from CIwException for a closed-monitor condition. Its seven constructors
 * have the same shapes as the other exceptions here: nothing, a message, a message with an inner
 * exception, and those with a module id and optionally a return code, each passed straight to the
 * base constructor.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtClosedMonitorException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtClosedMonitorException() { }
        public CDtClosedMonitorException(string i_message) : base(i_message) { }
        public CDtClosedMonitorException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtClosedMonitorException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtClosedMonitorException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtClosedMonitorException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtClosedMonitorException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }

}
