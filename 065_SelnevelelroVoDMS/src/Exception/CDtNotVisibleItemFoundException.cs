using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    ///  <p>Invisible versions of visible baseid is found with visiblity condition on item feathers editor.</p>
    /// </summary>

    [Serializable]
    public sealed class CDtNotVisibleItemFoundException : CDtDMSException
    {
        /// <summary>
        /// Initialize an instance of this class by default value for NewInstance method.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_exception">Inner exception.</param>
        private CDtNotVisibleItemFoundException(string i_message, System.Exception i_exception)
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
        private CDtNotVisibleItemFoundException(string i_message, System.Exception i_exception,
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
        public static CDtNotVisibleItemFoundException NewInstance(string i_message, System.Exception i_exception)
        {
			// The class is sealed and both constructors are private, so NewInstance is the only
			// way to create one, and the "171" ID is always in the message.
			CDtApiIdAttribute Attribute = getAttribute();
			if (Attribute == null)
			{
			// No API attribute found: the ID still goes into the message, but no module ID or
			// numeric code is passed.
			return new CDtNotVisibleItemFoundException(createErrorIdString(i_message, "171"), i_exception);
			}

            // Both the message ID and the numeric code use "171".
            return new CDtNotVisibleItemFoundException(createErrorIdString(i_message, "171"), i_exception,
                                            Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "171")); 
        }

        /// <summary>
        /// Create an instance of this class with the specified parameter
        /// without log output.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtNotVisibleItemFoundException NewInstance(string i_message)
        {
            // Passes null as the inner exception, for callers with no cause to wrap.
            return NewInstance(i_message, null);
        }
    }
}
