using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Class exceptions obtaining size of all pages
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtPreviewGetAllPageSizeException : CIwException
    {
        #region public

        #region CDtPreviewGetAllPageSizeException
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtPreviewGetAllPageSizeException()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        public CDtPreviewGetAllPageSizeException(string i_message)
            : base(i_message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        public CDtPreviewGetAllPageSizeException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        public CDtPreviewGetAllPageSizeException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        public CDtPreviewGetAllPageSizeException(string i_message, Exception i_innerException, string i_moduleId)
            : base(i_message, i_innerException, i_moduleId)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtPreviewGetAllPageSizeException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtPreviewGetAllPageSizeException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
        }
        #endregion
        #endregion
    }
}
