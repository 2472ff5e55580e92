using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class for exceeding offering disk resource.</p>
    /// </summary>

    [Serializable]
    public class CDtResourceThresholdException : CDtDMSException
    {
        /// <summary>
        /// One constant feeds both the message ID and the numeric code, so the two cannot drift
        /// apart.
        /// </summary>
        private const string EXCEPTION_ID = "660";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_exception">Inner exception</param>
        private CDtResourceThresholdException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_exception">Inner exception</param>
        /// <param name="i_moduleId">Module Id</param>
        /// <param name="i_errorCode">Error code based on iW Framework spec</param>
        public CDtResourceThresholdException(string i_message, System.Exception i_exception,
                                        string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_innerException">Inner exception</param>
        /// <returns>An instance of this exception</returns>
        public static CDtResourceThresholdException NewInstance(string i_message, System.Exception i_innerException)
        {
            // The attribute lookup may return null, and both branches below add the same ID to the
            // message.
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                // With no API attribute found, the exception carries only the message with its ID
                // and the inner exception.
                return new CDtResourceThresholdException(createErrorIdString(i_message, EXCEPTION_ID), 
                                                i_innerException);
            }

            return new CDtResourceThresholdException(createErrorIdString(i_message, EXCEPTION_ID), 
                                                i_innerException,
                                                Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, EXCEPTION_ID));
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <returns>An instance of this exception</returns>
        public static CDtResourceThresholdException NewInstance(string i_message)
        {
            // Passes null as the inner exception, for callers with no cause to wrap.
            return NewInstance(i_message, null);
        }
    }
}
