/*
 * A plain serializable exception carrying a message and an inner exception. Its internal
 * constructor limits creation to this assembly.
 */
using System;

namespace Selnevel.elroVo.DMS.Local {

    ///<summary>
    /// BB内の無視可能な例外用クラス<br />
    ///</summary>
    [Serializable]
    public class CDtLocalIgnoreableException : System.Exception {
        internal CDtLocalIgnoreableException(string message, System.Exception inner)
            : base(message, inner) { }
    }
}
