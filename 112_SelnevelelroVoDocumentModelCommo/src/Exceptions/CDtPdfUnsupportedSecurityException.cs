using System;
using System.Globalization;
using System.Security;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// Thrown when command is not completed due to unsupported security of pdf.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtPdfUnsupportedSecurityException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfUnsupportedSecurityException"/> class.
        /// </summary>
        private CDtPdfUnsupportedSecurityException()
            : base("", "DMC", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfUnsupportedSecurityException"/> class.
        /// </summary>
        /// <param name="i_message">What the message users see / what engineers can analyze.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtPdfUnsupportedSecurityException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This type adds no fields, so ToString only prefixes "Base : " to the base text. The
            // only public constructor takes a message, module id and return code. There is no
            // inner-exception overload, so an underlying cause cannot be attached. The private
            // parameterless constructor fixes "DMC" and -1.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
