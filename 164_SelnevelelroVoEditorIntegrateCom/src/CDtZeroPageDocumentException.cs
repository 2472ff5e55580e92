using Selnevel.iW.Common.Exception;
using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Exception thrown when the responsible person tries to create pdf 
    /// and the file is 0 page or null.
    /// </summary>
    [SerializableAttribute()]
    [CLSCompliant(false)]
    public class CDtZeroPageDocumentException : CIwException
    {
        /// <summary>
        /// Constructor of DtZeroPageDocument class
        /// </summary>
        public CDtZeroPageDocumentException()
            : base("", "ICP", 1)
        {
        }

        /// <summary>
        /// Constructor of DtZeroPageDocument class
        /// </summary>
        /// <param name="i_message">Exception message</param>
        public CDtZeroPageDocumentException(string i_message)
            : base(i_message, "ICP", 1)
        {
        }

        /// <summary>
        /// Constructor of DtZeroPageDocument class
        /// </summary>
        /// <param name="i_messgae">Exception message</param>
        /// <param name="i_innerException">Inner exception</param>
        public CDtZeroPageDocumentException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException,
                    "ICP", 1)
        {
        }

        /// <summary>
        /// Constructor of DtZeroPageDocument class
        /// </summary>
        /// <param name="i_messgae">Exception message</param>
        /// <param name="i_moduleID">Module ID thrown in exeption</param>
        /// <param name="i_returnCode">Return value</param>
        public CDtZeroPageDocumentException(string i_messgae, string i_moduleID, int i_returnCode)
            : base(i_messgae, i_moduleID, i_returnCode)
        {
        }

        #region Method

        /// <summary>
        /// Method to convert to string
        /// </summary>
        public override string ToString()
        {
            // Output is the base exception's text prefixed with "Base : ". The culture does not
            // change the result, since the only argument is a string. Constructors without a
            // module ID fix it to "ICP" with return code 1; only the three-argument constructor
            // lets the caller choose both, so use it when this error must be told apart.
            return string.Format(CultureInfo.CurrentCulture,
                                            "Base : {0}",
                                            base.ToString());
        }

        #endregion

    }
}
