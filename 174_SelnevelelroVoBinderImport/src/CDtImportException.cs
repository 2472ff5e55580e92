using System;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Import
{
    /// <summary>
    /// Import API exception.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtImportException : CIwException
    {
        /// <summary>
        /// Client code handed to the base type by every constructor. Constructors without a
        /// DtImportResult pass the fixed code 10. The others pass the result's integer value, so
        /// the exception carries which import result it stands for.
        /// </summary>
        private const string CLIENT = "BIP";

        #region Constructor

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        public CDtImportException()
            : base(string.Empty, CLIENT, 10)
        {
        }

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_message">Message about this exception.</param>
        public CDtImportException(string i_message)
            : base(i_message, CLIENT, 10)
        {
        }

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_message">Message about this exception.</param>
        /// <param name="i_innerException">Inner exception.</param>
        public CDtImportException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException, CLIENT, 10)
        {
        }

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_message">Message about this exception.</param>
        /// <param name="i_importResult">Counterpart import result value.</param>
        public CDtImportException(string i_message, DtImportResult i_importResult)
            : base(i_message, CLIENT, (int)i_importResult)
        {
        }

        /// <summary>
        /// Constructor. Create an instance with specified information.
        /// </summary>
        /// <param name="i_message">Message about this exception.</param>
        /// <param name="i_innerException">Inner exception.</param>
        /// <param name="i_importResult">Counterpart import result value.</param>
        public CDtImportException(string i_message, Exception i_innerException, DtImportResult i_importResult)
            : base(i_message, i_innerException, CLIENT, (int)i_importResult)
        {
        }

        #endregion

        #region Method

        /// <summary>
        /// Return this exception information as System.String.
        /// </summary>
        /// <returns>Exception information as System.String.</returns>
        public override string ToString()
        {
            // Only the "Base : " prefix is added here; all other text comes from the base type's
            // ToString.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }

        #endregion
    }
}
