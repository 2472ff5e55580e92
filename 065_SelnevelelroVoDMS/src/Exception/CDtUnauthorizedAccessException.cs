/*
 * Reports failed authentication when accessing the repository, tagged with exception id "100",
 * under the abstract security exception. Its message-only and message-plus-inner constructors are
 * protected, so outside code goes through NewInstance or supplies the module id and error code
 * itself. NewInstance appends "100" to the message and fills in the module id and code when the
 * calling API's attribute is found.
 */
using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class for failure of authentication when accessing to the repository.</p>
    /// </summary>
  
    [Serializable]
    public class CDtUnauthorizedAccessException : CDtSecurityException
    {
        /// <summary>
        /// Protected so that subclasses can build the exception with an untagged message.
        /// </summary>
        protected CDtUnauthorizedAccessException(string i_message)
            : base(i_message)
        {
        }
        protected CDtUnauthorizedAccessException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtUnauthorizedAccessException(string i_message, System.Exception i_exception,
                                            string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        public static CDtUnauthorizedAccessException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                return new CDtUnauthorizedAccessException(createErrorIdString(i_message, "100"),
                                                   i_exception);
            }
            return new CDtUnauthorizedAccessException(createErrorIdString(i_message, "100"), i_exception,
                                                Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "100"));

        }

        public static CDtUnauthorizedAccessException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }

    }
}
