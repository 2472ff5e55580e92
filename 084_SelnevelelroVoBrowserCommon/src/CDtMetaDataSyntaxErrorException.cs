using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Parse error exception AIP File
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtMetaDataSyntaxErrorException : CDtMetaDataException
    {
        #region public

        #region CDtMetaDataSyntaxErrorException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtMetaDataSyntaxErrorException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {

        }
        #endregion
        #endregion
    }
}
