// Stand-in for the fax library's licence module (elroVo.ACP4F assembly): the licence types its activation reports.
// Written from the core's calls only.

namespace Selnevel.elroVo.ACP4F
{
    /// <summary>
    /// Type of an activated licence.
    /// </summary>
    public enum LicenseType : uint
    {
        /// <summary>Full licence.</summary>
        FULL = 1,
        /// <summary>Full licence for several browsers.</summary>
        FULL_MULTI_BROWSER = 2
    }
}
