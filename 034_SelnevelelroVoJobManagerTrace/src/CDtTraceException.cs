using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Exception class
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtTraceException : CIwException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtTraceException()
            : base()
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Detailed message for throwing.</param>
        public CDtTraceException( String message )
            : base( message )
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Detailed message for throwing.</param>
        /// <param name="innerException">Initial exception.</param> 
        public CDtTraceException( String message, Exception innerException )
            : base( message, innerException )
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Detailed message for throwing.</param>
        /// <param name="moduleId">Module ID</param>
        /// <param name="returnCode">Return code</param>
        public CDtTraceException( String message, String moduleId, int returnCode )
            : base( message, moduleId, returnCode )
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Detailed message for throwing.</param>
        /// <param name="innerException">Initial exception.</param> 
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_returnCode">Return code</param>
        public CDtTraceException( String message, Exception innerException, String i_moduleId, int i_returnCode )
            : base( message, innerException, i_moduleId, i_returnCode )
        {
        }
    }
}
