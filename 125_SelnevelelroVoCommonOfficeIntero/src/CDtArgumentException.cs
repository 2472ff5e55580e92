/*
 * Signals a bad argument to the Excel print manager: an empty file path in Open, a null printer
 * name, or a sheet index outside 0 to Count-1 in CanPrintSheet and PrintOut. It derives from
 * CIwException, and each constructor hands its arguments unchanged to the base constructor with
 * the same parameter list.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    ///  Argument value Null or Empty Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtArgumentException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtArgumentException() { }
        public CDtArgumentException(string i_message) : base(i_message) { }
        public CDtArgumentException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtArgumentException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtArgumentException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtArgumentException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtArgumentException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
