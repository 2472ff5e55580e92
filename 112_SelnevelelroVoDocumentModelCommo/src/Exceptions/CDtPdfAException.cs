using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// PdfA error.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtPdfAException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Gets the PDF-A error info.
        /// </summary>
        /// <value>The PDF-A error info.</value>
        public CDtPdfAErrorInfo PdfAErrorInfo
        {
            // This is set only by a constructor. Through the private parameterless one it stays
            // null.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfAException"/> class.
        /// </summary>
        private CDtPdfAException()
            : base("", "DMC", -1)
        {
            // This is null only when the private constructor is used. The public constructor
            // stores whatever it is given, null included.
            this.PdfAErrorInfo = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPdfAException"/> class.
        /// </summary>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_pdfAErrorInfo">The PDF-A error info</param>
        public CDtPdfAException(string i_moduleId, CDtPdfAErrorInfo i_pdfAErrorInfo)
            : base(string.Empty, i_moduleId, -1)
        {
            // The public constructor always uses an empty message and return code -1. The detail a
            // caller needs is carried in this object instead.
            PdfAErrorInfo = i_pdfAErrorInfo;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The value is formatted with the current culture. A null PdfAErrorInfo comes out as
            // empty text after "PdfAErrorInfo:".
            return ((FormattableString)$"Base:{base.ToString()}, PdfAErrorInfo:{this.PdfAErrorInfo}").ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Serializes the exception.
        /// </summary>
        /// <param name="info">Serialization Info.</param>
        /// <param name="context">Serialization Context.</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // This is stored under the key "PdfAErrorInfo". Any reader of the serialized data must
            // use the same key.
            info.AddValue("PdfAErrorInfo", this.PdfAErrorInfo);
        }
    }
}
