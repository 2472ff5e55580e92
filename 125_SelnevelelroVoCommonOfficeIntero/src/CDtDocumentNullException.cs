/*
 * Thrown by CDtPrintManagerExcel when a member needs the workbook or its Sheets collection and the
 * field is null, which happens before Open succeeds or after CloseFile or Dispose has run. The
 * type derives from CIwException and forwards every constructor argument to the matching base
 * constructor.
 */
using System;

namespace Selnevel.elroVo.Common.OfficeInterop {
    /// <summary>
    /// Document null Exception
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtDocumentNullException : iW.Common.Exception.CIwException {
        //Constructor
        public CDtDocumentNullException() { }
        public CDtDocumentNullException(string i_message) : base(i_message) { }
        public CDtDocumentNullException(string i_message, System.Exception i_innerException) : base(i_message, i_innerException) { }

        public CDtDocumentNullException(string i_message, string i_moduleId) : base(i_message, i_moduleId) { }

        public CDtDocumentNullException(string i_message, System.Exception i_innerException, string i_moduleId) : base(i_message, i_innerException, i_moduleId) { }

        public CDtDocumentNullException(string i_message, string i_moduleId, int i_returnCode) : base(i_message, i_moduleId, i_returnCode) { }

        public CDtDocumentNullException(string i_message, System.Exception i_innerException, string i_moduleId, int i_returnCode) : base(i_message, i_innerException, i_moduleId, i_returnCode) { }
    }
}
