/*
 * Abstract base for the security-related exceptions, such as unauthorized access. All three
 * constructors are protected and only forward to the DMS exception base, so only subclasses create
 * instances, and no exception id is added here.
 */
using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Abstract exception class for various security exceptions.</p>
    /// </summary>
  
    [Serializable]
    public abstract class CDtSecurityException : CDtDMSException
    {
        protected CDtSecurityException(string i_message)
            : base(i_message)
        {
        }
        protected CDtSecurityException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }
        protected CDtSecurityException(string i_message, System.Exception i_exception,
                                     string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }
    }
}
