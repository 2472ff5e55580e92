namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// PDF/A smartcard validator: CheckPDFAResult.
    /// </summary>
    public enum DtPDFAHandleResult
    {
        /// <summary>
        /// RemovePDFAInfo.
        /// </summary>
        RemovePDFAInfo,

        /// <summary>
        /// Ignore.
        /// </summary>
        Ignore,

        /// <summary>
        /// Cancel.
        /// </summary>
        Cancel,

        /// <summary>
        /// None.
        /// </summary>
        None,
    }
}
