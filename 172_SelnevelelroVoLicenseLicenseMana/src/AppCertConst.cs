/*
 * Holds the license kind codes, 0 for unknown through 7, as static readonly uints rather than
 * const, so they are read at run time and cannot serve as case labels in a switch.
 */
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.License.LicenseManager
{
    /// <summary>
    /// ACP2.Library ã§å®šç¾©ã•ã‚Œã¦ã„ã‚‹ã‚³ãƒ³ã‚¹ã‚¿ãƒ³ãƒˆã«å¯¾å¿œã—ãŸå€¤
    /// </summary>
    public static class AppCertConst
    {
        public static readonly uint APPCERT_LICENSETYPE_UNKNOWN = 0;
        public static readonly uint APPCERT_LICENSETYPE_PRODUCT = 1;
        public static readonly uint APPCERT_LICENSETYPE_NFR = 2;
        public static readonly uint APPCERT_LICENSETYPE_TRIAL = 3;
        public static readonly uint APPCERT_LICENSETYPE_FLOATINGONLINE = 4;
        public static readonly uint APPCERT_LICENSETYPE_FLOATINGOFFLINE = 5;
        public static readonly uint APPCERT_LICENSETYPE_CAL = 6;
        public static readonly uint APPCERT_LICENSETYPE_SITE = 7;
    }
}
