/*
 * Thrown by the CDtPrintManagerExcel constructor when starting Excel or reading its version fails
 * in a way not reported as CDtPIANotFoundException or CDtNotSupportOfficeVersionException, with
 * the cause attached. Open lets it through unwrapped. Its constructors forward their arguments to
 * the matching CIwException constructor.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Application Start(instance create) Miss Exception
    /// </summary>
	[Serializable()]
    [CLSCompliant(false)]
	public class CDtStartupException : iW.Common.Exception.CIwException {
		//Constructor
        public CDtStartupException() { }
        public CDtStartupException(string i_message) : base(i_message) { }
        public CDtStartupException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtStartupException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtStartupException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtStartupException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtStartupException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
	}
}
