namespace Selnevel.elroVo.Common.Therefore
{
    /// <summary>
    /// Log IDs of the Therefore category's information entries.
    /// </summary>
    internal static class LogIdTable
    {
        /// <summary>
        /// Connection information (license, user, category settings, tenant): logged at the normal
        /// information level.
        /// </summary>
        internal const uint INF_00000004 = CDtThereforeLogger.LOG_INFO_LEVEL_NORMAL;
    }
}
