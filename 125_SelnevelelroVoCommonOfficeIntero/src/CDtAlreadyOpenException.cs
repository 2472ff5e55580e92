/*
 * Exception type for an already-open condition, derived from CIwException. It has the same seven
 * constructor shapes as the other exceptions in this namespace, from no arguments up to message,
 * inner exception, module id and return code. Each constructor passes what it takes straight to
 * the base constructor of the same shape.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Already Open Error Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtAlreadyOpenException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtAlreadyOpenException() { }
        public CDtAlreadyOpenException(string i_message) : base(i_message) { }
        public CDtAlreadyOpenException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtAlreadyOpenException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtAlreadyOpenException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtAlreadyOpenException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtAlreadyOpenException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
