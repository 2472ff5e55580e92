/*
 * Thrown by CDtPrintManagerExcel.Open when File.Exists finds no file at the given path, before
 * Excel is asked to open anything, and Open logs it and rethrows it unwrapped. It derives from
 * CIwException, and each constructor hands its arguments to the base constructor with the same
 * parameters.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// File Not Found Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtFileNotFoundException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtFileNotFoundException() { }
        public CDtFileNotFoundException(string i_message) : base(i_message) { }
        public CDtFileNotFoundException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtFileNotFoundException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtFileNotFoundException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtFileNotFoundException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtFileNotFoundException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
