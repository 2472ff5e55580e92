using System;
using System.Globalization;
using System.Security;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// File is broken. (Internal error)
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtBrokenFileException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBrokenFileException"/> class.
        /// </summary>
        private CDtBrokenFileException()
            : base("", "", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBrokenFileException"/> class.
        /// </summary>
        /// <param name="i_message">What the message users see / what engineers can analyze.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtBrokenFileException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtBrokenFileException"/> class.
        /// </summary>
        /// <param name="i_messgae">What the message users see / what engineers can analyze.</param>
        /// <param name="i_innerException">Inner exception.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtBrokenFileException(string i_messgae, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_messgae, i_innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This type has no fields of its own, so the text is just the base string behind a
            // "Base : " prefix, and base serialization covers all state. The private parameterless
            // constructor passes an empty module id and return code -1, where most sibling
            // exceptions pass "DMC". Every public constructor requires a message, module id and
            // return code. The four-argument overload also keeps the original cause.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
