using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// Exception for Encrypted PDF/InSecured PDF.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtUnsupportedSecurityPdfException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the CDtUnsupportedSecurityPdfException class.
        /// </summary>
        public CDtUnsupportedSecurityPdfException()
            : base("", "BNL", 3)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtUnsupportedSecurityPdfException class.
        /// </summary>
        /// <param name="i_message">A well-defined error message.</param>
        public CDtUnsupportedSecurityPdfException(string i_message)
            : base(i_message, "BNL", 3)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtUnsupportedSecurityPdfException class.
        /// </summary>
        /// <param name="i_messgae">A well-defined error message.</param>
        /// <param name="i_innerException">To save the exception, it will re-throw the inner exception.</param>
        public CDtUnsupportedSecurityPdfException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, "BNL", 3)
        {
        }

        /// <summary>
        /// Returns the content of the object as string.
        /// </summary>
        /// <returns>The string of the content.</returns>
        public override string ToString()
        {
            // Adds a "Base : " prefix to the base text. This class holds no state of its own, so
            // nothing else is added.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
