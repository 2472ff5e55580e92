namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// PDFÏ·^Cv
    /// </summary>
    public enum DtPdfConvertType
    {
        /// <summary>
        /// \¦
        /// </summary>
        None = 0,

        /// <summary>
        /// êhLæ¾
        /// </summary>
        OneDocumentToOnePdf = 1,

        /// <summary>
        /// hLSÌPDFð¶¬
        /// </summary>
        AllDocumentToOnePdf = 2,
    }

}
