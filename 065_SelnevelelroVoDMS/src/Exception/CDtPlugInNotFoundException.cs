/*
 * Signals that a plug-in could not be found, tagged with exception id "310", under the same
 * plug-in exception base as the load failure. NewInstance reaches the private two-argument
 * constructor only when no API attribute is found. Otherwise the exception also records that
 * attribute's module id and an error code computed from its api number and "310".
 */
using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class of not finding plug-ins.</p>
    /// </summary>

    [Serializable]
    public class CDtPlugInNotFoundException : CDtAbstractPlugInException
    {
        private CDtPlugInNotFoundException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtPlugInNotFoundException(string i_message, System.Exception i_exception,
                                    string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        public static CDtPlugInNotFoundException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                return new CDtPlugInNotFoundException(createErrorIdString(i_message, "310"),
                                                   i_exception);
            }
            return new CDtPlugInNotFoundException(createErrorIdString(i_message, "310"), i_exception,
                                                Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "310"));
        }

        /// <summary>
        /// Calls the full form with no inner exception.
        /// </summary>
        public static CDtPlugInNotFoundException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }
    }
}
