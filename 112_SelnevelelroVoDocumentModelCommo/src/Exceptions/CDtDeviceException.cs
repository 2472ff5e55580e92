using System;
using System.Globalization;
using System.Security;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// Thrown when command is not completed due to scanner error.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtDeviceException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDeviceException"/> class.
        /// </summary>
        public CDtDeviceException()
            : base("", "DMC", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDeviceException"/> class.
        /// </summary>
        /// <param name="i_message">What the message users see / what engineers can analyze.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtDeviceException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDeviceException"/> class.
        /// </summary>
        /// <param name="i_messgae">What the message users see / what engineers can analyze.</param>
        /// <param name="i_innerException">Inner exception.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtDeviceException(string i_messgae, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_messgae, i_innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This type adds no state, so ToString only prefixes "Base : " to the base text.
            // Unlike most sibling exceptions, its parameterless constructor is public. It yields
            // an empty message, module id "DMC" and return code -1, so an instance built that way
            // carries no caller-specific code. The other constructors take an explicit message,
            // module id and return code. One of them also keeps an inner exception.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
