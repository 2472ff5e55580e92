namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Holds the settings for PDF/A conversion.
    /// </summary>
    public partial class CIwPDFAConversionSettings
    {
        /// <summary>
        /// Creates settings with the default version, color space and option; the caller sets them through the properties.
        /// </summary>
        public CIwPDFAConversionSettings()
        {
        }
    }
}
