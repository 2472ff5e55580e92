/*
 * Reports an access to a property name that is not valid, tagged with exception id "070".
 * NewInstance looks up the calling API's attribute once and builds the message with that id
 * through the inherited helpers. Without an attribute it uses the private constructor, so the
 * exception holds only the message and inner exception. With one it also carries the attribute's
 * module id and a numeric error code computed from its api number and "070".
 */
using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class used when accessing invalid property name.</p>
    /// </summary>

    [Serializable]
    public class CDtDMSPropertyException : CDtDMSException
    {
        private CDtDMSPropertyException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtDMSPropertyException(string i_message, System.Exception i_exception,
                                    string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        public static CDtDMSPropertyException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                return new CDtDMSPropertyException(createErrorIdString(i_message, "070"),
                                                   i_exception);
            }
            return new CDtDMSPropertyException(createErrorIdString(i_message, "070"), i_exception,
                                               Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "070"));
        }

        /// <summary>
        /// Shortcut with no inner exception that goes through the same attribute lookup and
        /// tagging.
        /// </summary>
        public static CDtDMSPropertyException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }
    }
}
