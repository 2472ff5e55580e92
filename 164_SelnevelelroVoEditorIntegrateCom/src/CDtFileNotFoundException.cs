using Selnevel.iW.Common.Exception;
using System;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Exception thrown when the file is not found.
    /// </summary>
    [SerializableAttribute()]
    [CLSCompliant(false)]
    public class CDtFileNotFoundException : CIwException
    {
        /// <summary>
        /// Constructor of DtFileNotFoundException class
        /// </summary>
        public CDtFileNotFoundException()
            : base("", "ICP", 1)
        {
        }

        /// <summary>
        /// Constructor of DtFileNotFoundException class
        /// </summary>
        /// <param name="i_message">Exception message</param>
        public CDtFileNotFoundException(string i_message)
            : base(i_message, "ICP", 1)
        {
        }

        /// <summary>
        /// Constructor of DtFileNotFoundException class
        /// </summary>
        /// <param name="i_messgae">Exception message</param>
        /// <param name="i_innerException">Inner exception</param>
        public CDtFileNotFoundException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException,
                    "ICP", 1)
        {
        }

        /// <summary>
        /// Constructor of DtFileNotFoundException class
        /// </summary>
        /// <param name="i_messgae">Exception message</param>
        /// <param name="i_moduleID">Module ID thrown in exeption</param>
        /// <param name="i_returnCode">Return value</param>
        public CDtFileNotFoundException(string i_messgae, string i_moduleID, int i_returnCode)
            : base(i_messgae, i_moduleID, i_returnCode)
        {
        }

        #region Method

        /// <summary>
        /// Method to convert to string
        /// </summary>
        public override string ToString()
        {
            // Returns the base exception's text behind a "Base : " prefix. The format culture has
            // no effect here because the single argument is already a string. Every constructor
            // except the three-argument one sets module "ICP" and return code 1, so those values
            // alone do not distinguish this exception from the zero-page one.
            return string.Format(CultureInfo.CurrentCulture,
                                            "Base : {0}",
                                            base.ToString());
        }

        #endregion

    }
}
