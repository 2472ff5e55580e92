using System;
using System.Globalization;
using System.Security;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// All signatures would be reset if encryption setting of merged document is not the same as the base document.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtCannotEncryptOperationException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCannotEncryptOperationException"/> class.
        /// </summary>
        private CDtCannotEncryptOperationException()
            : base("", "DMC", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCannotEncryptOperationException"/> class.
        /// </summary>
        /// <param name="i_message">What the message users see / what engineers can analyze.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtCannotEncryptOperationException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCannotEncryptOperationException"/> class.
        /// </summary>
        /// <param name="i_messgae">What the message users see / what engineers can analyze.</param>
        /// <param name="i_innerException">Inner exception.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtCannotEncryptOperationException(string i_messgae, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_messgae, i_innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This type adds no state, so the text is only the base string behind "Base : ", and
            // base serialization covers everything. The parameterless constructor is private, with
            // module id "DMC" and return code -1. Callers must therefore always supply a message,
            // module id and return code. There is no two-argument form, so a message must always
            // be given, even an empty one. Use the inner-exception overload to keep the cause.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
