/*
 * Reports an invalid operation, tagged with exception id "130". The public constructors store the
 * message as given. NewInstance instead appends the "130" id through the inherited helper and asks
 * for the calling API's attribute. When one is found, it uses the four-argument constructor so the
 * exception also carries the module id and error code.
 */
using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class for invalid operation.</p>
    /// </summary>

    [Serializable]
    public class CDtInvalidOperationException : CDtDMSException
    {

        public CDtInvalidOperationException(string i_message)
            : base(i_message)
        {
        }

        public CDtInvalidOperationException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtInvalidOperationException(string i_message, System.Exception i_exception,
                                    string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        public static CDtInvalidOperationException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                return new CDtInvalidOperationException(createErrorIdString(i_message, "130"),
                                                   i_exception);
            }

            return new CDtInvalidOperationException(createErrorIdString(i_message, "130"), i_exception,
                                                Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "130"));
        }

        /// <summary>
        /// Same as the two-argument form, with a null inner exception.
        /// </summary>
        public static CDtInvalidOperationException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }
    }
}
