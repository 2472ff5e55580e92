using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Exceptions that occur in License verification
    /// </summary>
    [Serializable]
    public class CDtBrowserLicenseException : Exception
    {
        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">message</param>
        public CDtBrowserLicenseException(string i_message)
            : base(i_message ?? "IsValidLicense is NG")
        {
        }
        #endregion
    }
}
