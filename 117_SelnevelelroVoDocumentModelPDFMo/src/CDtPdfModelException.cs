using System;
using System.Globalization;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// DocumentModel exception class belonging to DocumentModel layer.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtPdfModelException : Exception
    {
        #region Properties

        private Exception pdfModelInnerException;
        /// <summary>
        /// DocumentModel layer InnerException
        /// </summary>
        public Exception PdfModelInnerException
        {
            get { return this.pdfModelInnerException; }
            set { this.pdfModelInnerException = value; }
        }
        private string pdfModelMessage;
        /// <summary>
        /// DocumentModel layer message
        /// </summary>
        public string PdfModelMessage
        {
            get { return this.pdfModelMessage; }
            set { this.pdfModelMessage = value; }
        }
        private string cpdflErrorCode;
        /// <summary>
        /// CPDFL error code
        /// </summary>
        public string CpdflErrorCode
        {
            get { return this.cpdflErrorCode; }
            set { this.cpdflErrorCode = value; }
        }
        private string moduleId;
        /// <summary>
        /// The module identifier.
        /// </summary>
        public string ModuleId
        {
            get { return this.moduleId; }
            set { this.moduleId = value; }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfModelException" /> class.
        /// </summary>
        /// <param name="ciwException">The CIW exception.</param>
        public CDtPdfModelException(CIwException ciwException)
            : base(passThroughCIwException(ciwException)._ReturnCode.ToString(CultureInfo.InvariantCulture),
                    passThroughCIwException(ciwException).InnerException)
        {
            // passThroughCIwException in the base call runs before this body and already throws
            // for null, so here ciwException is non-null.
            if (ciwException == null)
            {
                throw new ArgumentNullException("ciwException");
            }

            // Message, PdfModelMessage and CpdflErrorCode all hold the return code as an
            // invariant-culture string, e.g. code 12 gives "12". InnerException is the wrapped
            // exception's inner exception, not the wrapped exception itself.
            this.PdfModelMessage = ciwException._ReturnCode.ToString(CultureInfo.InvariantCulture);
            this.CpdflErrorCode = ciwException._ReturnCode.ToString(CultureInfo.InvariantCulture);
            this.ModuleId = ciwException._ModuleId;
        }

        #endregion

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" />
        /// with information about the exception.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized
        /// object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual
        /// information about the source or destination.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Passes the i through ciw exception.
        /// </summary>
        /// <param name="ciwException">The CIW exception.</param>
        /// <returns></returns>
        private static CIwException passThroughCIwException(CIwException ciwException)
        {
            // Lets the null check run inside base-constructor arguments, where no statement can
            // go; it throws ArgumentNullException before _ReturnCode is read.
            if (ciwException == null)
            {
                throw new ArgumentNullException("ciwException");
            }

            return ciwException;
        }
    }
}
