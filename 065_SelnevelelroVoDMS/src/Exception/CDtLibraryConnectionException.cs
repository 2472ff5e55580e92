/*
 * Signals failed communication with the library service. It derives directly from CIwException
 * rather than the DMS exception base and has no NewInstance factory. The message is stored as
 * given, with a module id and error code only when the caller passes them.
 */
using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class for failure of communication with library service via Known IW.</p>
    /// </summary>

    [Serializable]
    public class CDtLibraryConnectionException : CIwException
    {
        public CDtLibraryConnectionException(string i_message) 
            : base(i_message)
        {
        }

        public CDtLibraryConnectionException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtLibraryConnectionException(string i_message, System.Exception _exception,
                                              string i_moduleId, int i_errorCode)
            : base(i_message, _exception , i_moduleId, i_errorCode)
        {
        }
    }
}
