namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// The license acquiring method which doesn't use the license distribution engine.
    /// </summary>
    internal static class AppCertModeConst
    {
        /// <summary>
        /// Not specified.
        /// </summary>
        public const int APPCERT_CERTMODE_NONE = 0;
    }
}
