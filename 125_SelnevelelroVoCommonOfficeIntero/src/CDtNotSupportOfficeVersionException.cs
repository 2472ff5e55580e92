/*
 * Thrown by the CDtPrintManagerExcel constructor when the running Excel reports a major version
 * below CDtDefines.SUPPORT_OFFICE_VERSION. The constructor logs it, quits Excel and rethrows it.
 * All constructors pass their arguments to the CIwException constructor of the same shape.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Not Support Office Version Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtNotSupportOfficeVersionException : iW.Common.Exception.CIwException {
        #region Constructor
        /// <summary>
        /// The print manager's constructor uses this form, so on that path the exception carries no
        /// message or inner exception of its own.
        /// </summary>
        public CDtNotSupportOfficeVersionException() { }
        public CDtNotSupportOfficeVersionException(string i_message) : base(i_message) { }
        public CDtNotSupportOfficeVersionException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtNotSupportOfficeVersionException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtNotSupportOfficeVersionException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtNotSupportOfficeVersionException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtNotSupportOfficeVersionException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
        #endregion
    }
}
