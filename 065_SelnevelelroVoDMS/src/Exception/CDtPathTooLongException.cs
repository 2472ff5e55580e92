using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    ///  <p>Indicates that a pathname exceeds the system-defined maximum path length.</p>
    /// </summary>

    [Serializable]
    public sealed class CDtPathTooLongException : CDtDMSException
    {
        /// <summary>
        /// Initialize an instance of this class by default value for NewInstance method.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_exception">Inner exception.</param>
        private CDtPathTooLongException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        /// <summary>
        /// Initialize an instance of this class by specified parameters without log output.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_exception">Inner exception.</param>
        /// <param name="i_moduleId">Module Id.</param>
        /// <param name="i_errorCode">Error code based on iW Framework spec.</param>
        private CDtPathTooLongException(string i_message, System.Exception i_exception,
                                     string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// Create an instance of this class with the specified parameter
        /// without log output.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_exception">Inner exception.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtPathTooLongException NewInstance(string i_message, System.Exception i_exception)
        {
			// The class is sealed and both constructors are private, so NewInstance is the only
			// way to create one, and the "170" ID is always in the message.
			CDtApiIdAttribute Attribute = getAttribute();
			if (Attribute == null)
			{
			// No API attribute found: the ID still goes into the message, but no module ID or
			// numeric code is passed.
			return new CDtPathTooLongException(createErrorIdString(i_message, "170"), i_exception);
			}

            // Both the message ID and the numeric code use "170".
            return new CDtPathTooLongException(createErrorIdString(i_message, "170"), i_exception,
                                            Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "170")); 
        }

        /// <summary>
        /// Create an instance of this class with the specified parameter
        /// without log output.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtPathTooLongException NewInstance(string i_message)
        {
            // Passes null as the inner exception, for callers with no cause to wrap.
            return NewInstance(i_message, null);
        }
    }
}
