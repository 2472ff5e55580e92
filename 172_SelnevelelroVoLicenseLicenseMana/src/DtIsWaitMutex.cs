namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// Wait mutex.
    /// </summary>
    public enum DtIsWaitMutex
    {
        /// <summary>
        /// Wait.
        /// </summary>
        Wait = -1,

        /// <summary>
        /// No wait.
        /// </summary>
        NoWait = 0,
    }
}
