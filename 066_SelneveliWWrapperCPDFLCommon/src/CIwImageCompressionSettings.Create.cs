namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Class that shows the settings of image compression.
    /// </summary>
    public partial class CIwImageCompressionSettings
    {
        /// <summary>
        /// Creates settings with no per-mode state (each one null) and the default color mode; the
        /// caller fills them in through the properties.
        /// </summary>
        public CIwImageCompressionSettings()
        {
        }
    }
}
