namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    
    /// <summary>
    /// Holds the settings for PDF/A conversion.
    /// </summary>
    public partial class CIwPDFAConversionSettings
    {
        /// <summary>
        /// Each setting is a single enum value copied from the native structure, with no check
        /// against the other two.
        /// </summary>
        private IwPdfAVersion _Version;
        private IwPDFAConversionColorSpace _ColorSpace;
        private IwPDFAConversionOption _Option;

        /// <summary>
        /// Version of PDF/A
        /// </summary>
        public IwPdfAVersion Version
        {
            get { return this._Version; }
            set { this._Version = value; }
        }
        /// <summary>
        /// Color space to convert to
        /// </summary>
        public IwPDFAConversionColorSpace ColorSpace
        {
            get { return this._ColorSpace; }
            set { this._ColorSpace = value; }
        }
        /// <summary>
        /// Option for invalid font
        /// </summary>
        public IwPDFAConversionOption Option
        {
            get { return this._Option; }
            set { this._Option = value; }
        }

        /// <summary>
        /// Naive constructor
        /// </summary>
        /// <param name="i_unmanagedPDFAConversionSettings">Pointer to unmanaged struct</param>
        public unsafe CIwPDFAConversionSettings(IW_PDFA_CONVERSION_SETTINGS* i_unmanagedPDFAConversionSettings)
        {
            // The pointer must reference a valid IW_PDFA_CONVERSION_SETTINGS, because
            // FromUnmanaged reads it at once.
            this.FromUnmanaged(i_unmanagedPDFAConversionSettings);
        }

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // Undefined enum values print as numbers, which shows native values the enum does not
            // define.
            return string.Format(CultureInfo.CurrentCulture, "Version: {0} ColorSpace: {1} Option: {2}", this._Version, this._ColorSpace, this._Option);
        }
    }
}
