/*
 * Exception raised when an XML file cannot be read. CDtBrowserReservedWordsData.loadXmlFile throws
 * it with the load error as inner exception, module id "MCU" and return code 1. Every constructor
 * only forwards its arguments to the matching CIwException constructor, and the class adds no
 * state of its own.
 */
using System;
namespace Selnevel.elroVo.Common.Utility
{
    /// <summary>
    /// Marked serializable so it can be serialized along with the base exception's data; it
    /// declares no extra fields.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtXmlAccessFailedException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtXmlAccessFailedException()
            : base()
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtXmlAccessFailedException(String message)
            : base(message)
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtXmlAccessFailedException(String message, Exception innerException)
            : base(message, innerException)
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtXmlAccessFailedException(String message, String moduleId, Int32 returnCode)
            : base(message, moduleId, returnCode)
        {
            // NONE
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtXmlAccessFailedException(String message, Exception innerException, String i_moduleId, Int32 i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
            // NONE
        }
    }
}
