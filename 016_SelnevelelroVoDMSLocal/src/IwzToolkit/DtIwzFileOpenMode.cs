namespace Selnevel.elroVo.DMS.Local.IwzToolkit
{
    /// <summary>
    /// Modes that can be open
    /// </summary>
    public enum DtIwzFileOpenMode
    {
        /// <summary>
        /// Read Only
        /// </summary>
        Read,

        /// <summary>
        /// Can write
        /// </summary>
        Write,

        /// <summary>
        /// Create in order to write
        /// </summary>
        Create,
    }
}
