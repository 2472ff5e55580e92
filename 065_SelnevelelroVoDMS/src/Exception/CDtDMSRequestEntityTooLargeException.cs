/*
 * Signals a request whose payload is over the file size limit, with exception id "150". Unlike
 * most of its siblings it has three public constructors, so callers can also build it directly
 * from a raw message. Only NewInstance adds the "150" tag to the message. When the calling API's
 * attribute is found, NewInstance also adds the module id and numeric error code.
 */
using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class for requests whose payload size exceeds file size limit.</p>
    /// </summary>

    [Serializable]
    public class CDtDMSRequestEntityTooLargeException : CDtDMSException
    {
        /// <summary>
        /// Keeps the message exactly as given, with no id tag and no module id or error code.
        /// </summary>
        public CDtDMSRequestEntityTooLargeException(string i_message)
            : base(i_message)
        {
        }

        public CDtDMSRequestEntityTooLargeException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtDMSRequestEntityTooLargeException(string i_message, System.Exception i_exception,
                                                    string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        public static CDtDMSRequestEntityTooLargeException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                return new CDtDMSRequestEntityTooLargeException(createErrorIdString(i_message, "150"), i_exception);
            }
            return new CDtDMSRequestEntityTooLargeException(createErrorIdString(i_message, "150"), i_exception,
                                                Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "150"));

        }

        public static CDtDMSRequestEntityTooLargeException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }
    }
}
