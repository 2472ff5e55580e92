using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception class AIP file
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtMetaDataException : CIwException
    {
        #region define
        /// <summary>
        /// error message
        /// </summary>
        private string m_errorMessage;
        #endregion

        #region public

        #region CDtMetaDataException
        /// <summary>
        /// AIP file path
        /// </summary>
        public string MetaDataFilePath { get; set; }

        /// <summary>
        /// transfer type
        /// </summary>
        public DtTransferType TransferType { get; set; }

        /// <summary>
        /// document ID
        /// </summary>
        public Guid DocumentId { get; set; }

        /// <summary>
        /// document path
        /// </summary>
        public string DocumentPath { get; set; }

        /// <summary>
        /// message
        /// </summary>
        public override string Message
        {
            // Gives back exactly the constructor message for this class and its schema and syntax
            // subclasses. A null message therefore gives null here, not the base class's default
            // text.
            get { return m_errorMessage; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">internal exception</param>
        /// <param name="i_moduleId">module ID</param>
        /// <param name="i_returnCode">return code</param>
        public CDtMetaDataException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
            // Kept in a separate field because the Message override above reads this field and not
            // the base message.
            m_errorMessage = i_message;
        }
        #endregion
        #endregion
    }
}
