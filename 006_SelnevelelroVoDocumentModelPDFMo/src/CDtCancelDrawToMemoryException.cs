namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// Cancel operation Exception.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtCancelDrawToMemoryException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the CDtCancelDrawToMemoryException class.
        /// </summary>
        public CDtCancelDrawToMemoryException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtCancelDrawToMemoryException class.
        /// </summary>
        /// <param name="i_message">Error Message</param>
        public CDtCancelDrawToMemoryException(string i_message)
            : base(i_message, "DPM")
        {
        }

        /// <summary>
        /// Convert information to String type
        /// </summary>
        /// <returns>A String that information is printed.</returns>
        public override string ToString()
        {
            // The output always begins with "Base : " followed by the text from
            // CIwException.ToString. Whatever the base reports, including the message, appears
            // after this prefix unchanged.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
