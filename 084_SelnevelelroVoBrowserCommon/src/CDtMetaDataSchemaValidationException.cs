using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Schema check exceptions AIP File
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtMetaDataSchemaValidationException : CDtMetaDataException
    {
        #region public

        #region CDtMetaDataSchemaValidationException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">inner Exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtMetaDataSchemaValidationException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {

        }
        #endregion
        #endregion
    }
}
