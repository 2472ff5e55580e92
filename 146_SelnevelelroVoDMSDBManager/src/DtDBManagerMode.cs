namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// DBManager Mode
    /// </summary>
    public enum DtDBManagerMode
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Browser
        /// </summary>
        Browser = 1,

        /// <summary>
        /// FaxJob
        /// </summary>
        FaxJob = 2
    }
}
