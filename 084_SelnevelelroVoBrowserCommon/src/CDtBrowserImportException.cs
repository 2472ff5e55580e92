using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception class the import process
    /// </summary>
    [Serializable]
    public class CDtBrowserImportException : Exception
    {
        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        public CDtBrowserImportException(string i_message)
            : base(i_message)
        {
        }
        #endregion
    }
}
