using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception of text max length over (name, title, comment)
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtTextMaxLengthOverException : CIwException
    {
        #region Define

        #region CDtTextMaxLengthOverException
        /// <summary>
        /// Max length of folder name
        /// </summary>
        public int FolderNameMaxLength { get; set; }

        /// <summary>
        /// Max length of file name
        /// </summary>
        public int FileNameMaxLength { get; set; }

        /// <summary>
        /// Max length of document title
        /// </summary>
        public int DocumentTitleMaxLength { get; set; }

        /// <summary>
        /// Max length of version comment
        /// </summary>
        public int VersionCommentMaxLength { get; set; }

        /// <summary>
        /// Max length of search condition name
        /// </summary>
        public int SearchConditionNameMaxLength { get; set; }

        /// <summary>
        /// Hexadecimal error code
        /// </summary>
        public string HexadecimalErrorCode { get; set; }
        #endregion

        #endregion

        #region public

        #region CDtTextMaxLengthOverException
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_errorCode">error code</param>
        public CDtTextMaxLengthOverException(string i_message, string i_moduleId, string i_errorCode)
            : base(i_message, i_moduleId)
        {
            HexadecimalErrorCode = i_errorCode;
        }
        #endregion
        #endregion
    }
}
