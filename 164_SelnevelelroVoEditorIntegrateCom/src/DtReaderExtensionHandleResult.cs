namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Reader extension handled result.
    /// </summary>
    public enum DtReaderExtensionHandleResult
    {
        /// <summary>
        /// RemoveReaderExtension.
        /// </summary>
        RemoveReaderExtension,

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
