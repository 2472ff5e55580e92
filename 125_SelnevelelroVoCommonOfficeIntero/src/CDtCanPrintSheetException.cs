/*
 * Raised by CDtPrintManagerExcel.CanPrintSheet when checking a sheet fails for a reason other than
 * a bad index or a missing workbook, and the original failure travels as the inner exception. Like
 * the other exception types here, it derives from CIwException, and every constructor forwards its
 * arguments to the matching base constructor.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Can Print Sheet Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtCanPrintSheetException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtCanPrintSheetException() { }
        public CDtCanPrintSheetException(string i_message) : base(i_message) { }
        public CDtCanPrintSheetException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtCanPrintSheetException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtCanPrintSheetException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtCanPrintSheetException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtCanPrintSheetException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
