namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Holds the usage of the optional content data
    /// </summary>
    public partial class CIwOptionalContentData
    {
        /// <summary>
        /// Creates data with the default usage; the caller sets it through the property.
        /// </summary>
        public CIwOptionalContentData()
        {
        }
    }
}
