using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class that indicates the target item is already updated.</p>
    /// </summary>

    [Serializable]
    public class CDtDMSDataModifiedException : CDtDMSException
    {
        /// <summary>
        /// Initialize an instance of this class by default value for NewInstance method.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_exception">Inner exception.</param>
        private CDtDMSDataModifiedException(string i_message, System.Exception i_exception)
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
        public CDtDMSDataModifiedException(string i_message, System.Exception i_exception,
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
        public static CDtDMSDataModifiedException NewInstance(string i_message, System.Exception i_exception)
        {
            // The attribute lookup may return null, and both branches add the "140" ID to the
            // message.
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                // Without an attribute, the module ID and numeric code are not passed.
                return new CDtDMSDataModifiedException(createErrorIdString(i_message, "140"),
                                                   i_exception);
            }

            // Both the message ID and the numeric code use "140".
            return new CDtDMSDataModifiedException(createErrorIdString(i_message, "140"), i_exception,
                                                Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "140"));
        }

        /// <summary>
        /// Create an instance of this class with the specified parameter
        /// without log output.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDMSDataModifiedException NewInstance(string i_message)
        {
            // Passes null as the inner exception, for callers with no cause to wrap.
            return NewInstance(i_message, null);
        }
    }
}
