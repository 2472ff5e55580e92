namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System.Globalization;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// Holds the settings for PDF/X conversion.
    /// </summary>
    public partial class CIwPDFXConversionSettings
    {
        /// <summary>
        /// Both members are enums taken straight from the native structure, with no validation.
        /// </summary>
        private IwPDFXConversionStandard _Standard;
        private IwPDFXConversionOption _Option;

        /// <summary>
        /// Specifies the standard when converting
        /// </summary>
        public IwPDFXConversionStandard Standard
        {
            get { return this._Standard; }
            set { this._Standard = value; }
        }
        /// <summary>
        /// Specifies the option when converting.
        /// </summary>
        public IwPDFXConversionOption Option
        {
            get { return this._Option; }
            set { this._Option = value; }
        }

        /// <summary>
        /// Naive constructor.
        /// </summary>
        /// <param name="i_unmanagedPDFXConversionSettings">Pointer to unmanaged struct</param>
        public unsafe CIwPDFXConversionSettings(IW_PDFX_CONVERSION_SETTINGS* i_unmanagedPDFXConversionSettings)
        {
            // The pointer must reference a valid IW_PDFX_CONVERSION_SETTINGS for the length of
            // this call.
            this.FromUnmanaged(i_unmanagedPDFXConversionSettings);
        }

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // Enum names come from the managed enum, so renaming a member changes the log text.
            return string.Format(CultureInfo.CurrentCulture, "Standard: {0} Option: {1}", this._Standard, this._Option);
        }
    }
}
