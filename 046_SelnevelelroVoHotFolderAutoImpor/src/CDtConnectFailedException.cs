/*
 * Declares a serializable exception type derived from CIwException, marked CLSCompliant(false),
 * whose constructors each pass their arguments unchanged to the matching base constructor and add
 * no state of their own.
 */
using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.HotFolder.AutoImport
{
    /// <summary>Class containing custom exception</summary>
    /// Class name CDtConnectFailedException
    [CLSCompliant(false), Serializable()]
    public class CDtConnectFailedException : CIwException
    {
        #region Constructor

        /// <summary>Constructor</summary>
        public CDtConnectFailedException() 
            : base () {}

        /// <summary>Constructor</summary>
        public CDtConnectFailedException (
            string message
        ) : base (message) {}

        /// <summary>Constructor</summary>
        public CDtConnectFailedException (
            string message, 
            Exception innerException
        ) : base (message, innerException) {}        

        /// <summary>
        /// Lets the thrower attach a module identifier and an integer return code to the message,
        /// leaving their storage to CIwException.
        /// </summary>
        public CDtConnectFailedException (
            string  message,
            string  moduleId,
            int     returnCode
        ) : base(message, moduleId, returnCode) {}

        /// <summary>
        /// Combines the causing exception with the module identifier and return code in one base
        /// call.
        /// </summary>
        public CDtConnectFailedException (
            string      message, 
            Exception   innerException,
            string      i_moduleId,
            int         i_returnCode
        ) : base(message, innerException, i_moduleId, i_returnCode){}
        #endregion

    }   
}
