using System;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// The disk of the DSA storage destination has become full.
    /// </summary>
    [Serializable]
    public class CDtDiskFullException : CDtDMSException
    {
        /// <summary>
        /// One ID feeds both the message tag and the error code, so changing it changes both.
        /// </summary>
        private const string EXCEPTION_ID = "180";

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDiskFullException"/> class.
        /// The exception object to be returned.
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        /// <param name="i_exception">An inner exception.</param>
        private CDtDiskFullException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtDiskFullException"/> class.
        /// The exception object to be returned. (Structure with the information)
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        /// <param name="i_exception">An inner exception.</param>
        /// <param name="i_moduleId">module id</param>
        /// <param name="i_errorCode">error code</param>
        public CDtDiskFullException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// A new instance of the CDtDiskFullException class is generated.
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        /// <param name="i_innerException">An inner exception.</param>
        public static CDtDiskFullException NewInstance(string i_message, System.Exception i_innerException)
        {
            // Without an API ID attribute, only the tagged message and the inner exception are
            // kept. The two-argument constructor is private, so this is the only way to create an
            // instance without a module ID or error code.
            CDtApiIdAttribute attribute = CDtDMSException.getAttribute();
            if (attribute == null)
            {
                return new CDtDiskFullException(createErrorIdString(i_message, EXCEPTION_ID),
                    i_innerException);
            }
            return new CDtDiskFullException(createErrorIdString(i_message, EXCEPTION_ID),
                i_innerException,
                attribute.ModuleId,
                getErrorCode(attribute.ApiNumber
                    , EXCEPTION_ID));
        }

        /// <summary>
        /// A new instance of the CDtDiskFullException class is generated.
        /// </summary>
        /// <param name="i_message">This is a message.</param>
        public static CDtDiskFullException NewInstance(string i_message)
        {
            // Shorthand with no inner exception.
            return NewInstance(i_message, null);
        }


        /// <summary>
        /// When an actual exception is done,it returns as one token information regarding the exception.
        /// </summary>
        /// <param name="info">String value showing information to store in a serialization object is passed.</param>
        /// <param name="context">A start field of the class is described on the StreamingContext structure.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is stored first, then the module ID and return code held by the base
            // class. Any code reading this data has to use these exact key strings, spelling
            // included. Renaming them breaks reading data stored earlier.
            base.GetObjectData(info, context);
            info.AddValue("Module ID", this._ModuleId);
            info.AddValue("Retuen Code", _returnCode);
        }

    } // CDtDiskFullException

}
