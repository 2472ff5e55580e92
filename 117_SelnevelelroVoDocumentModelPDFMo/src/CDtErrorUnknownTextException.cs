using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// Unknown DocuTect text exception class
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtErrorUnknownTextException : CIwException
    {
        #region Contractors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtErrorUnknownTextException" /> class.
        /// </summary>
        public CDtErrorUnknownTextException()
        {
            // Return code is 0 for both constructors; only the message constructor passes a
            // message and the "PMC" value to the base.
            this._returnCode = 0;
            return;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtErrorUnknownTextException" /> class.
        /// </summary>
        /// <param name="i_message">The i_message.</param>
        public CDtErrorUnknownTextException(string i_message)
            : base(i_message, "PMC")
        {
            this._returnCode = 0;
            return;
        }
        #endregion Contractors

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
