/*
 * Exception type derived from CIwException for a close-check timeout, with the same set of
 * constructors as the other exceptions in this namespace. Each overload adds one more piece of
 * context (message, inner exception, module id, return code) and passes all of it unchanged to the
 * base constructor of the same shape.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtCloseCheckTimeoutException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtCloseCheckTimeoutException() { }
        public CDtCloseCheckTimeoutException(string i_message) : base(i_message) { }
        public CDtCloseCheckTimeoutException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtCloseCheckTimeoutException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtCloseCheckTimeoutException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtCloseCheckTimeoutException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtCloseCheckTimeoutException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
