using System;

namespace Selnevel.elroVo.DMS.Exception {
    /// <summary>
    /// Base exception of ignoreable exception in this module.
    /// </summary>
    [Serializable]
    public class CDtLocalIgnoreableException : System.Exception {
       /// <summary>
       /// Internal, so only code in this assembly can create or derive this base exception.
       /// </summary>
       internal CDtLocalIgnoreableException(string message, System.Exception inner): base(message,inner) { }
   }
}
