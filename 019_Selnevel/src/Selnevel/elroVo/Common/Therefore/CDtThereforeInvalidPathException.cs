/*
 * Exception for path problems in the Therefore-related code. It adds no members, and each public
 * constructor passes its message, inner exception, error code string, or module ID and return code
 * to the matching CIwException constructor.
 */
namespace Selnevel.elroVo.Common.Therefore
{
    using Selnevel.iW.Common.Exception;
    using System;
    using System.Runtime.CompilerServices;

    [CLSCompliant(false), Serializable]
    public class CDtThereforeInvalidPathException : CIwException
    {
        /// <summary>
        /// Private, so code outside the class cannot create one without at least a message.
        /// </summary>
        private CDtThereforeInvalidPathException()
        {
        }

        public CDtThereforeInvalidPathException(string message) : base(message)
        {
        }

        public CDtThereforeInvalidPathException(string message, string errorCode) : base(message, errorCode)
        {
        }

        public CDtThereforeInvalidPathException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public CDtThereforeInvalidPathException(string message, Exception innerException, string errorCode) : base(message, innerException, errorCode)
        {
        }

        public CDtThereforeInvalidPathException(string message, string moduleId, int returnCode) : base(message, moduleId, returnCode)
        {
        }

        public CDtThereforeInvalidPathException(string message, Exception innerException, string i_moduleId, int i_returnCode) : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }
}
