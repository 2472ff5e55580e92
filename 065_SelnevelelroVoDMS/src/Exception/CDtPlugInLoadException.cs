/*
 * Signals that plug-in assembly files could not be loaded, with exception id "300", and derives
 * from the plug-in exception base. NewInstance is the usual route and tags the message with "300".
 * When the calling API's attribute is found, it uses the public four-argument constructor so the
 * exception also holds the module id and the numeric error code.
 */
using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class that indicates failure of loading plug-in assembly files.</p>
    /// </summary>

    [Serializable]
    public class CDtPlugInLoadException : CDtAbstractPlugInException
    {
        private CDtPlugInLoadException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtPlugInLoadException(string i_message, System.Exception i_exception,
                                    string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        public static CDtPlugInLoadException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                return new CDtPlugInLoadException(createErrorIdString(i_message, "300"),
                                                   i_exception);
            }

            return new CDtPlugInLoadException(createErrorIdString(i_message, "300"), i_exception, 
                                                Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "300"));
        }

        /// <summary>
        /// Convenience form that passes a null inner exception.
        /// </summary>
        public static CDtPlugInLoadException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }
    }
}
