using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exception of CDtProperties class saving failed.
    /// </summary>
    [Serializable]
    public class CDtBrowserXmlSaveException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the CDtBrowserXmlSaveException class with a specified error message.
        /// </summary>
        /// <param name="i_message">The message that describes the error.</param>
        public CDtBrowserXmlSaveException(string i_message)
            : base(i_message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtBrowserXmlSaveException class with a specified error message and a reference to the inner exception thatis the cause of this exception..
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        public CDtBrowserXmlSaveException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
        }
    }
}
