namespace Selnevel.elroVo.OfficeToolbar
{
    /// <summary>
    /// Office種類
    /// </summary>
    public enum DtOfficeKind
    {
        /// <summary>
        /// Word
        /// </summary>
        word,
        /// <summary>
        /// Excel
        /// </summary>
        excel,
        /// <summary>
        /// PowerPoint
        /// </summary>
        ppt,
    }
}
