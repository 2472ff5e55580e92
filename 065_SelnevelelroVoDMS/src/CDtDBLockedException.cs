using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// The DB was in a state of being locked.
    /// This exception object is called, in order to transform all the exceptions being acquired by the DMS Facade API into it.
    /// </summary>
    [Serializable]
    public class CDtDBLockedException : CDtDMSException
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDBLockedException"/> class.
        /// The exception object to be returned.
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        /// <param name="i_exception">An inner exception.</param>
        private CDtDBLockedException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDBLockedException"/> class.
        /// The exception object to be returned. (Structure with the information)
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        /// <param name="i_exception">An inner exception.</param>
        /// <param name="i_moduleId">module id</param>
        /// <param name="i_errorCode">error code</param>
        public CDtDBLockedException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// A new instance of the CDtDBLockedException class is generated.
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        /// <param name="i_innerException">An inner exception.</param>
        public static CDtDBLockedException NewInstance(string i_message, System.Exception i_innerException)
        {
            // Without an API ID attribute, the exception carries only the tagged message and the
            // inner exception, with no module ID or error code. The two-argument constructor is
            // private, so this is the only way to build such an instance.
            CDtApiIdAttribute attribute = CDtDMSException.getAttribute();
            if (attribute == null)
            {
                return new CDtDBLockedException(createErrorIdString(i_message, "190"),
                    i_innerException);
            }
            // With an attribute, the module ID is copied from it and the error code is built from
            // its API number and "190", the id the message tag uses.
            return new CDtDBLockedException(createErrorIdString(i_message, "190"),
                i_innerException,
                attribute.ModuleId,
                getErrorCode(attribute.ApiNumber
                    , "190"));
        }

        /// <summary>
        /// A new instance of the CDtDBLockedException class is generated.
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        public static CDtDBLockedException NewInstance(string i_message)
        {
            // Shorthand with no inner exception.
            return NewInstance(i_message, null);
        }
    } // CDtDBLockedException
}
