/*
 * Exception type for a read-only condition, derived from CIwException and offering the same seven
 * constructors as the other exceptions here. Each constructor passes message, inner exception,
 * module id and return code, as many as it takes, unchanged to the base constructor.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtReadOnlyException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtReadOnlyException() { }
        public CDtReadOnlyException(string i_message) : base(i_message) { }
        public CDtReadOnlyException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtReadOnlyException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtReadOnlyException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtReadOnlyException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtReadOnlyException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
