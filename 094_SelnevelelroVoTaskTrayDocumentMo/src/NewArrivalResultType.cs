namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// New arrival result type
    /// </summary>
    public enum NewArrivalResultType
    {
        /// <summary>
        /// SUCCESS
        /// </summary>
        SUCCESS = 0,

        /// <summary>
        /// FAILED
        /// </summary>
        FAILED = 1,
    }
}
