// Stand-in for the fax library's licence module (elroVo.ACP4F assembly): the licence types its activation reports
// for the fax library (113 CDtFaxLibraryCommon). Written from the core's calls only; the values are the stand-in's own.

namespace Selnevel.elroVo.ACP4F
{
    /// <summary>
    /// Type of the fax library's activated licence.
    /// </summary>
    public enum EFaxLicenseType : uint
    {
        /// <summary>No licence.</summary>
        FAX_4F_LICENSE_NONE = 0,
        /// <summary>The licence is not bound to this machine.</summary>
        FAX_4F_LICENSE_NO_BINDED = 1,
        /// <summary>The feature is not licensed.</summary>
        FAX_4F_LICENSE_FEATURE_NOT_LISCENCED = 2,
        /// <summary>Regular licence, always usable.</summary>
        FAX_4F_LICENSE_OPERATION_100 = 3,
        /// <summary>Regular licence past its expiry.</summary>
        FAX_4F_LICENSE_OVER_EXPIRATION_100 = 4,
        /// <summary>Trial licence, always usable.</summary>
        FAX_4F_LICENSE_OPERATION_300 = 5,
        /// <summary>Trial licence outside its usable hours.</summary>
        FAX_4F_LICENSE_NO_OPERATION_300 = 6,
        /// <summary>Trial licence past its expiry.</summary>
        FAX_4F_LICENSE_OVER_EXPIRATION_300 = 7
    }
}
