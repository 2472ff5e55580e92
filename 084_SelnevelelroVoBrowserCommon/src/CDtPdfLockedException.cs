using Selnevel.iW.Common.Exception;
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Class exceptions (PDF encrypted the attribute)
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtPdfLockedException : CIwException
    {
        #region public

        #region CDtPdfLockedException
        /// <summary>
        /// PDF lock result
        /// </summary>
        public CDtResultData PdfLockedResult { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        /// <param name="i_resultData">PDF result data of lang</param>
        public CDtPdfLockedException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode, CDtResultData i_resultData)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
            // The lock result is kept next to the usual message, module ID and return code, so a
            // handler can read it from the exception. It is null if the caller passes null.
            this.PdfLockedResult = i_resultData;
        }
        #endregion
        #endregion
    }
}
